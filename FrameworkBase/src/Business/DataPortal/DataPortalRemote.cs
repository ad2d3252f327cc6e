/*
 * Sends data portal work through a remote executer proxy, which is built from the base class's
 * connection string and timeout. Callers can change the proxy's base URL and subscribe to its
 * authentication requests.
 */
using FrameworkBase.Utils.IO;
using System;

namespace FrameworkBase.Business.DataPortal
{
  public class DataPortalRemote : DataPortalBase
  {
    #region Var

    private DataPortalExecuterRemoteProxy _proxyExecuter;

    #endregion Var

    #region Prop

    protected internal override IDataPortalExecuter Executer
    {
      get
      {
        return _proxyExecuter;
      }
    }

    #endregion Prop

    #region Construct

    public DataPortalRemote(DataPortalDescription aDataPortalDescription)
        : base(aDataPortalDescription)
    {
      _proxyExecuter = new DataPortalExecuterRemoteProxy(ConnectionString, Timeout);
    }
    #endregion Construct

    #region Function
    public void URLSet(String aURL)
    {
      String url;
      if (aURL.EndsWith("/"))
      {
        url = aURL;
      }
      else
      {
        url = aURL + "/";
      }

      // Joins the slash-terminated base to the last path segment of the proxy's current URL, so
      // base "a/b" with current "x/y/Svc" gives "a/b/Svc".
      _proxyExecuter.Url = url + _proxyExecuter.Url.Substring(_proxyExecuter.Url.LastIndexOf('/') + 1);
    }
    #endregion

    public event EventHandlerAuthenticateRequest EventAuthenticateRequest
    {
      add
      {
        _proxyExecuter.EventAuthenticateRequest += value;
      }
      remove
      {
        _proxyExecuter.EventAuthenticateRequest -= value;
      }
    }

  }
}
