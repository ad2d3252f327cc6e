/*
 * Job portal whose executor is always the shared JobPortalExecutorLocal instance.
 */
namespace FrameworkBase.Business.JobManager
{
	public class JobPortalLocal : JobPortalBase
	{
		public JobPortalLocal ( JobPortalDescription aJobPortalDescription ) : base ( aJobPortalDescription ) {}

		protected internal override IJobPortalExecutor Executor { get { return JobPortalExecutorLocal.Instance ; } }
	}
}
