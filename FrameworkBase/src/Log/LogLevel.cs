namespace FrameworkBase.Log
{
	/// <summary>
	/// Severity of a log record.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Ordered by rising severity, from Debug (0) to Fatal (4).
		/// </summary>
		Debug,
		Info,
		Warning,
		Error,
		Fatal
	}
}
