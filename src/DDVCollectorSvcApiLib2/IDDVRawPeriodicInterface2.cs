/*
 * Declares the IUnknown-based COM interface whose single method returns the periodic-record object
 * as a DDVPeriodicInterface2, marshaled as an interface pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[Guid("986382AE-7568-4CFB-9A44-FBE48E20A117")]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDDVRawPeriodicInterface2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		DDVPeriodicInterface2 GetPeriodicInstance();
	}
}
