/*
 * Windows shell-link interop declarations: flags for retrieving a link's path, a link data-flag
 * constant, and the COM IShellLinkDataList interface for adding, copying and removing a shortcut's
 * extra data blocks and reading or setting its flags.
 */
using System;
using Microsoft.Win32;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace FrameworkBase.Utils.Shortcut
{
	/// <summary>
	/// The Flags attribute lets these values combine bitwise.
	/// </summary>
	[Flags]
	public enum SLGP_FLAGS : int
	{
		SLGP_SHORTPATH =        0x1,
		SLGP_UNCPRIORITY =      0x2,
		SLGP_RAWPATH =          0x4
	}

	[CLSCompliant(false)]
	public static class Defs
	{
		public const uint SLDF_RUNAS_USER = 0x2000;
	}

	[
		ComImport,
		Guid("45E2B4AE-B1C3-11D0-B92F-00A0C90312E1"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		CLSCompliant(false)
	]
	public interface IShellLinkDataList
	{
		void AddDataBlock(IntPtr pDataBlock);
		void CopyDataBlock(uint dwSig, out IntPtr ppDataBlock);
		void RemoveDataBlock(uint dwSig);
		void GetFlags(out uint pdwFlags);
		void SetFlags(uint dwFlags);
	}
}
