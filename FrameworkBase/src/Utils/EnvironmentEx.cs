/*
 * Answers questions about the running Windows system: its edition, whether it is a server, process
 * bitness, the system drive, and shell and default-profile folder paths. The static constructor
 * captures the managed version record once and, on NT, also the native extended record. OSVersion
 * classifies that pair by platform, version, product type and suite mask, and IsServerOS builds on
 * its result. The default profile path is read from the registry and cached, and the default
 * application data path is derived from it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;

using FrameworkBase.Exceptions;
using FrameworkBase.Log;

using Microsoft.Win32;

namespace FrameworkBase.Utils
{
	static public class EnvironmentEx
	{
		#region Member variables

		private static string _DefaultUserProfilePath;
		private static OperatingSystem _OSVersionInfo;
		private static Win32Utils.OSVERSIONINFOEX _OSVersionInfoEx;

		#endregion

		#region Constructor

		/// <summary>
		/// Runs once before first use of any member. If GetVersionEx fails, the exception escapes
		/// the type initializer, so any later access to this class raises
		/// TypeInitializationException.
		/// </summary>
		static EnvironmentEx()
		{
			// cache version info
			_OSVersionInfo = Environment.OSVersion;

			// EX: operating system version info
			_OSVersionInfoEx = new Win32Utils.OSVERSIONINFOEX();
			if (_OSVersionInfo.Platform != PlatformID.Win32NT)
				return; // GetVersionEx is Windows NT only: elsewhere the managed values answer
			// GetVersionEx reads this size field to learn which structure it is filling, so the
			// field is set before the call.
			_OSVersionInfoEx.dwOSVersionInfoSize = Marshal.SizeOf(typeof(Win32Utils.OSVERSIONINFOEX));
			if (!Win32Utils.GetVersionEx(ref _OSVersionInfoEx))
			{
				int _iError = Marshal.GetLastWin32Error();
				string _sMessage = new Win32Exception(_iError).Message;
				throw new ExceptionWin32(_sMessage);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns path for default user. The first time, when this method is called,
		/// a registry access is performed. Every call after returns cached value.
		/// </summary>
		public static string DefaultUserProfilePath
		{
			get
			{
				// The result is cached only when both registry values are non-empty, otherwise the
				// field stays null and the registry is read again on the next call. For example,
				// C:\Documents and Settings with Default User gives C:\Documents and
				// Settings\Default User.
				if (string.IsNullOrEmpty(_DefaultUserProfilePath))
				{
					// default path
					using (RegistryKey _rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\ProfileList"))
					{
						string _sInstallProfilesPath = _rk.GetValue("ProfilesDirectory") as string;
						string _sDefaultUserProfile = _rk.GetValue("DefaultUserProfile") as string;

						if (!String.IsNullOrEmpty(_sInstallProfilesPath) && !String.IsNullOrEmpty(_sDefaultUserProfile))
							_DefaultUserProfilePath = Path.Combine(_sInstallProfilesPath, _sDefaultUserProfile);
					}
				}

				return _DefaultUserProfilePath;
			}
		}

		/// <summary>
		/// Returns ApplicationData path for default user.
		/// </summary>
		public static string DefaultUserAppDataPath
		{
			get
			{
				// Keeps only the last folder name of the current user's application data path:
				// C:\Users\A\AppData\Roaming yields Roaming, which is appended to the default
				// profile. A null profile path makes Path.Combine throw ArgumentNullException.
				string _sAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				string[] _sAppDataPathSplitted = _sAppDataPath.Trim('"').Split('\\');
				return Path.Combine(DefaultUserProfilePath, _sAppDataPathSplitted[_sAppDataPathSplitted.Length - 1]);
			}
		}

		/// <summary>
		/// Returns folder path belonging to given CSIDL.
		/// </summary>
		public static string FolderPathGet(CSIDL aCSIDL)
		{
			StringBuilder _pszPath = new StringBuilder(260);

			int _iResult = Win32Utils.SHGetFolderPath(IntPtr.Zero, (int)aCSIDL, IntPtr.Zero, 0, _pszPath);
			// Any nonzero result is logged as a warning and returned as an empty string instead of
			// thrown, so callers must test for empty.
			if (_iResult != 0)
			{
				Tracer.Write(System.Diagnostics.TraceLevel.Warning, "EnvironmentEx.FolderPathGet", "Cannot get folder path from 'SHGetFolderPath'");
				return string.Empty;
			}

			return _pszPath.ToString();
		}

		/// <summary>
		/// Indicates whether the operating system is one of the server operating systems.
		/// </summary>
		public static bool IsServerOS
		{
			get
			{
				// Depends entirely on OSVersion, so a system it reports as Unknown, such as
				// version 6.2, counts as not a server.
				OSVersionEx _osversionex = OSVersion;
				return ((_osversionex == OSVersionEx.Win2000AdvancedServer) ||
					(_osversionex == OSVersionEx.Win2000DatacenterServer) ||
					(_osversionex == OSVersionEx.Win2000Server) ||
					(_osversionex == OSVersionEx.WinNT40Server) ||
					(_osversionex == OSVersionEx.Win2003Datacenter) ||
					(_osversionex == OSVersionEx.Win2003Enterprise) ||
					(_osversionex == OSVersionEx.Win2003Stadard) ||
					(_osversionex == OSVersionEx.Win2003Web) ||
					(_osversionex == OSVersionEx.Win2008) ||
					(_osversionex == OSVersionEx.Win2008R2));
			}
		}

		/// <summary>
		/// Indicates whether the process is running as 32-bit.
		/// </summary>
		/// <returns><c>true</c> when running in 32-bit,
		/// <c>false</c> otherwise</returns>
		public static bool IsWin32
		{
			// Measures the process rather than the system: a 32-bit process on 64-bit Windows also
			// returns true.
			get { return (IntPtr.Size == 4); }
		}

		/// <summary>
		/// Gets an extended OS version.
		/// </summary>
		public static OSVersionEx OSVersion
		{
			get
			{
				switch (_OSVersionInfo.Platform)
				{
					case PlatformID.Win32Windows:
						switch (_OSVersionInfo.Version.Minor)
						{
							case 0: return OSVersionEx.Win95;
							// The build is masked to its low 16 bits, and only 2222 selects
							// Win98SE.
							case 10: return (_OSVersionInfo.Version.Build & 0xFFFF) == 2222 ? OSVersionEx.Win98SE : OSVersionEx.Win98;
							case 90: return OSVersionEx.WinMe;
						}
						break;

					case PlatformID.Win32NT:
						switch (_OSVersionInfo.Version.Major)
						{
							case 3: return OSVersionEx.WinNT351;
							case 4:
								if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_WORKSTATION) return OSVersionEx.WinNT40Workstation;
								if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_SERVER) return OSVersionEx.WinNT40Server;
								break;
							case 5:
								if (_OSVersionInfo.Version.Minor == 0)
								{
									if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_WORKSTATION)
										return OSVersionEx.Win2000Professional;
									// Suite bits are tested in priority order, so a server with
									// both the Datacenter and Enterprise bits reports Datacenter.
									if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_DATACENTER) == Win32Utils.VER_SUITE_DATACENTER)
										return OSVersionEx.Win2000DatacenterServer;
									if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_ENTERPRISE) == Win32Utils.VER_SUITE_ENTERPRISE)
										return OSVersionEx.Win2000AdvancedServer;
									return OSVersionEx.Win2000Server;
								}
								// At 5.1 only workstation product types are classified, so any
								// other 5.1 product type ends as Unknown.
								if (_OSVersionInfo.Version.Minor == 1)
								{
									if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_WORKSTATION)
									{
										if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_PERSONAL) == Win32Utils.VER_SUITE_PERSONAL)
											return OSVersionEx.WinXPHome;
										return OSVersionEx.WinXPPro;
									}
								}
								else if (_OSVersionInfo.Version.Minor == 2)
								{
									// wProductType is not consulted at 5.2, so any 5.2 system
									// without the Datacenter, Enterprise or Blade suite bits is
									// reported as Win2003Stadard.
									if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_DATACENTER) == Win32Utils.VER_SUITE_DATACENTER)
										return OSVersionEx.Win2003Datacenter;
									if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_ENTERPRISE) == Win32Utils.VER_SUITE_ENTERPRISE)
										return OSVersionEx.Win2003Enterprise;
									if ((_OSVersionInfoEx.wSuiteMask & Win32Utils.VER_SUITE_BLADE) == Win32Utils.VER_SUITE_BLADE)
										return OSVersionEx.Win2003Web;
									return OSVersionEx.Win2003Stadard;
								}
								break;
							case 6:
								// Vista and 2008 share version 6.0 and are told apart only by
								// product type, so anything that is not a workstation is Win2008.
								if (_OSVersionInfo.Version.Minor == 0)
								{
									if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_WORKSTATION)
										return OSVersionEx.WinVista;
									return OSVersionEx.Win2008;
								}
								else if (_OSVersionInfo.Version.Minor == 1)
								{
									// client and server have the same version-number => change of the interpretation
									if (_OSVersionInfoEx.wProductType == Win32Utils.VER_NT_WORKSTATION)
										return OSVersionEx.Win7;
									return OSVersionEx.Win2008R2;
								}
								break;
						}
						break;
				}
				// Reached for non-Windows platforms, for NT versions above 6.1 and for the
				// unmatched cases above.
				return OSVersionEx.Unknown;
			}
		}

		/// <summary>
		/// Gets a logical drive of the System directory.
		/// </summary>
		public static string SystemDrive
		{
			// Root of the system directory path: C:\Windows\system32 gives C:\.
			get { return Path.GetPathRoot(Environment.SystemDirectory); }
		}

		#endregion
	}
}
