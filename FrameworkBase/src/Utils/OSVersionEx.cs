namespace FrameworkBase.Utils
{
	/// <summary>
	/// Extended operating system version, as EnvironmentEx.OSVersion tells it.
	/// </summary>
	public enum OSVersionEx
	{
		/// <summary>
		/// Values are implicit and start at 0, so Unknown is the default value. Inserting or
		/// reordering members renumbers every later one.
		/// </summary>
		Unknown,
		Win95,
		Win98,
		Win98SE,
		WinMe,
		WinNT351,
		WinNT40Workstation,
		WinNT40Server,
		Win2000Professional,
		Win2000Server,
		Win2000AdvancedServer,
		Win2000DatacenterServer,
		WinXPHome,
		WinXPPro,
		Win2003Stadard,
		Win2003Enterprise,
		Win2003Datacenter,
		Win2003Web,
		WinVista,
		Win2008,
		Win7,
		Win2008R2
	}

	/// <summary>
	/// Shell special folder ids for EnvironmentEx.FolderPathGet (SHGetFolderPath).
	/// </summary>
	public enum CSIDL
	{
		/// <summary>
		/// These numbers are passed to the shell, so each member must keep its value.
		/// </summary>
		CSIDL_DESKTOP = 0x0000,
		CSIDL_PERSONAL = 0x0005,
		CSIDL_APPDATA = 0x001A,
		CSIDL_LOCAL_APPDATA = 0x001C,
		CSIDL_WINDOWS = 0x0024,
		CSIDL_SYSTEM = 0x0025,
		CSIDL_PROGRAM_FILES = 0x0026,
		CSIDL_COMMON_APPDATA = 0x0023
	}
}
