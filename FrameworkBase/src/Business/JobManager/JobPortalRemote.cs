/*
 * A job portal that sends execution through a remote proxy built from the base portal's URL and
 * Timeout. Callers can move the proxy to a new base address and subscribe to its
 * authentication-request event through this class.
 */
using System;

namespace FrameworkBase.Business.JobManager
{
  public class JobPortalRemote : JobPortalBase
  {
    private JobPortalExecutorRemoteProxy _Executor;

    protected internal override IJobPortalExecutor Executor
    {
      get { return _Executor; }
    }

    public JobPortalRemote(JobPortalDescription aJobPortalDescription) : base(aJobPortalDescription)
    {
      _Executor = new JobPortalExecutorRemoteProxy(URL, Timeout);
    }

    public void URLSet(string aURL)
    {
      string newURL;

      // A trailing slash is added when missing so the kept segment is not glued onto the last
      // folder name.
      if (aURL.EndsWith("/"))
        newURL = aURL;
      else
        newURL = aURL + "/";

      // Only the last path segment of the current proxy URL survives. For example, base a/b with
      // current c/d/Svc gives a/b/Svc.
      _Executor.Url = newURL + _Executor.Url.Substring(_Executor.Url.LastIndexOf('/') + 1);
    }

    public event EventHandlerAuthenticateRequest EventAuthenticateRequest
    {
      add
      {
        _Executor.EventAuthenticateRequest += value;
      }
      remove
      {
        _Executor.EventAuthenticateRequest -= value;
      }
    }
  }
}
