/*
 * Declares the P/Invoke surface for reading the Windows version and shell folder paths: the
 * OSVERSIONINFOEX layout, the product-type and suite-mask flags used to decode it, and the
 * GetVersionEx and SHGetFolderPath entry points.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Win32 API declarations used by EnvironmentEx.
	/// </summary>
	public static class Win32Utils
	{
		#region Constants

		public const byte VER_NT_WORKSTATION = 1;
		public const byte VER_NT_DOMAIN_CONTROLLER = 2;
		public const byte VER_NT_SERVER = 3;
		public const ushort VER_SUITE_ENTERPRISE = 0x0002;
		public const ushort VER_SUITE_DATACENTER = 0x0080;
		public const ushort VER_SUITE_PERSONAL = 0x0200;
		public const ushort VER_SUITE_BLADE = 0x0400;

		#endregion

		#region Structures

		/// <summary>
		/// Sequential Unicode layout matches the native OSVERSIONINFOEXW; dwOSVersionInfoSize must
		/// hold Marshal.SizeOf of this struct before GetVersionEx is called, or the call fails.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			/// <summary>
			/// Inline buffer of 128 characters, as in the native struct.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public ushort wServicePackMajor;
			public ushort wServicePackMinor;
			public ushort wSuiteMask;
			/// <summary>
			/// Compared with the VER_NT_* constants, while wSuiteMask is tested against the
			/// VER_SUITE_* bits.
			/// </summary>
			public byte wProductType;
			public byte wReserved;
		}

		#endregion

		#region Functions

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool GetVersionEx(ref OSVERSIONINFOEX aOSVersionInfo);

		/// <summary>
		/// Writes the path into aPath, which needs room for MAX_PATH (260) characters; returns an
		/// HRESULT, 0 on success.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern int SHGetFolderPath(IntPtr aHwndOwner, int aFolder, IntPtr aToken, uint aFlags, StringBuilder aPath);

		#endregion
	}
}
