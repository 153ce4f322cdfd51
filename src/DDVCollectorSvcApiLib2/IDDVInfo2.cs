/*
 * Declares the IUnknown-based COM interface for product version and folder queries. The version
 * comes back as a BSTR and three ints through out parameters. Each of the three folder methods
 * returns a BSTR, which the marshaler turns into a managed string and then frees.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
	[Guid("03403986-E308-4033-9BB4-F7A9EB646219")]
	public interface IDDVInfo2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetProductVersion([MarshalAs(UnmanagedType.BStr), Out] out string versionString, out int majorVer, out int minorVer, out int buildNum);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInstallationFolder();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSummaryFolder();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAlertFolder();
	}
}
