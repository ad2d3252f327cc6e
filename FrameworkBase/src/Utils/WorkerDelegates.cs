/*
 * Declares BackgroundWorkerEx event signatures that hand handlers the typed worker instead of an
 * object sender, plus a string-formatting callback.
 */
using System.ComponentModel;

namespace FrameworkBase.Utils
{
	public delegate void DoWorkEventHandlerEx(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs);
	public delegate void ProgressChangedEventHandlerEx(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs);
	public delegate void RunWorkerCompletedEventHandlerEx(BackgroundWorkerEx aSender, RunWorkerCompletedEventArgs aEventArgs);

	/// <summary>
	/// Formats a custom resource string (ResourceUtils.EventCustomStringFormat).
	/// </summary>
	public delegate string EventCustomStringFormat(string aValue);
}
