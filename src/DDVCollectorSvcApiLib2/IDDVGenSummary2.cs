/*
 * Declares the IUnknown-based COM interface that asks the service for a summary. One method takes
 * a time window, a DDV_DATA_FILTERS bitmask and a full path string, and the other takes no
 * arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[Guid("7C0497A3-6070-4816-AA19-EBAA7E45D9A6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
	public interface IDDVGenSummary2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GenerateSummaryFromPeriodicSnapshots([In] long startTimeStampUtc, [In] long endTimeStampUtc, [In] [ComAliasName("DDVCollectorSvcApiLib2.DDV_DATA_FILTERS")] DDV_DATA_FILTERS filters, [In] [MarshalAs(UnmanagedType.BStr)] string summaryXmlFullPath);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GenerateSummary();
	}
}
