/*
 * Declares the IUnknown-based COM interface that reads the service's enabled flag and status and
 * switches performance mode by client name. DDVComInterface2Class implements it with the same
 * signatures, and a failing HRESULT from any method surfaces as an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("E5860C01-8C85-4851-A5D4-29B5D98160A8")]
	public interface IDDVConfig2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetDDVServiceStatus(out int serviceEnabled, [ComAliasName("DDVCollectorSvcApiLib2.DDV_SERVICE_STATUS")] out DDV_SERVICE_STATUS serviceStatus);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TurnOnPerformanceMode([In] [MarshalAs(UnmanagedType.BStr)] string clientName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void TurnOffPerformanceMode([In] [MarshalAs(UnmanagedType.BStr)] string clientName);
	}
}
