namespace FrameworkBase.Utils.WindowsService
{
	/// <summary>
	/// Status of a Windows service: the ServiceControllerStatus values, and NotInstalled.
	/// </summary>
	public enum WindowsServiceStatus
	{
		NotInstalled = 0,
		/// <summary>
		/// Values 1 to 7 equal the ServiceControllerStatus members, so a direct cast keeps their
		/// meaning.
		/// </summary>
		Stopped = 1,
		StartPending = 2,
		StopPending = 3,
		Running = 4,
		ContinuePending = 5,
		PausePending = 6,
		Paused = 7
	}
}
