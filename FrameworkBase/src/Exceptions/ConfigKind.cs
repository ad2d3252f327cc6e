namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Kind of the configuration parameter an ExceptionConfig is raised on.
	/// </summary>
	public enum ConfigKind
	{
		/// <summary>
		/// Source of the parameter: appSettings, connectionStrings or a named configuration
		/// section.
		/// </summary>
		AppSettings,
		ConnectionStrings,
		Section
	}
}
