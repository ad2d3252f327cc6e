/*
 * Two-value outcome code: sSuccess has underlying value 0, sError 1.
 */
namespace FrameworkBase.Utils.Security
{
	public enum Status
	{
		sSuccess,
		sError
	}
}
