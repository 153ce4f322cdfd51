/*
 * Declares the IUnknown-based COM interface for walking periodic records and reading their data.
 * GetFirstRecord and GetNextRecord return a record type code and a timestamp. The type-specific
 * getters take no record index, and only GetPercentProcessorTime, GetIntelPerfData and
 * GetGraphicsPerfData accept an input. On an IUnknown interface the methods are bound by vtable
 * slot in declaration order, so reordering or inserting members here would send calls to the wrong
 * native method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[Guid("9BD7C3E5-4934-4A1D-8321-42AE00A6FDD2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
	public interface IDDVPeriodic2
	{
		/// <summary>
		/// Returns void without PreserveSig, so a failing HRESULT becomes an exception instead of a
		/// return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetFirstRecord([ComAliasName("DDVCollectorSvcApiLib2.PERIODIC_RECORD_TYPE")] out PERIODIC_RECORD_TYPE code, out long timeStamp);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetNextRecord([ComAliasName("DDVCollectorSvcApiLib2.PERIODIC_RECORD_TYPE")] out PERIODIC_RECORD_TYPE code, out long timeStamp);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPowerMgmtState([ComAliasName("DDVCollectorSvcApiLib2.PWRMGMT_SYSTEM_STATE")] out PWRMGMT_SYSTEM_STATE sysState, out int acState);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetAcDcState([ComAliasName("DDVCollectorSvcApiLib2.AC_DC_STATE")] out AC_DC_STATE state);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetAcAdapterType(out int watts);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetLidState(out int closed);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetDockState(out int docked);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetBatteryInfo(out int batteryNum, out int MACode, out int RSOC, out int Current, out int Voltage, out int Temperature);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetBatteryTimerData(out int batteryNum, [ComAliasName("DDVCollectorSvcApiLib2.BATTERY_TIMER_INFO")] out BATTERY_TIMER_INFO info);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetCpuData(out int numProcessors, out int C1, out int C2, out int C3, out int CPUUtilization, out int Throttle);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPercentProcessorTime([In] int cpuNum, out int percentProcessorTime);
		/// <summary>
		/// Both out strings are BSTRs converted to managed strings. The record also carries its own
		/// acState and wlanFlags ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetNetData([MarshalAs(UnmanagedType.BStr)] out string name, out long bytesPerSec, [MarshalAs(UnmanagedType.BStr)] out string macAddr, out int acState, out int wlanFlags);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetThermTemperature(out int thermistorNum, out int Temperature);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetMemoryData(out ulong pagesPerSec, out ulong freeMem, out ulong availMem);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetDiskData(out int diskNum, out ulong estimatedReads, out ulong estimatedWrites, out int percentDiskReadTime, out int percentDiskWriteTime, out int percentDiskIdleTime);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetDiskTemperature(out int diskNum, out int Temperature);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetPerfEvent(out int processorQueueLength, out int threadCount);
		/// <summary>
		/// Takes the processor number as uint, unlike the int cpuNum of GetPercentProcessorTime.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetIntelPerfData([In] uint Cpu, out uint acState, out float ActiveFreq);
		/// <summary>
		/// Takes a GPU number in and returns seven uint values, including fan speed and
		/// temperature.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetGraphicsPerfData([In] uint gpu, out uint acState, out uint gpuUtilization, out uint memUtilization, out uint engineUtilization, out uint busUtilization, out uint fanSpeedPercent, out uint temperatureC);
	}
}
