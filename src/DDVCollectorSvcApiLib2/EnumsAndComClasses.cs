/*
 * Defines the enumerations and the two COM class wrappers that managed code uses to reach the
 * telemetry service. Each of the six enums has a twin with an odd name that holds the same members
 * and values, and the method signatures use the plainly named one. DDVComInterface2Class is marked
 * creatable. It serves version and folder queries, summary generation, service status and
 * performance mode, and it hands out a DDVPeriodicInterface2 through GetPeriodicInstance.
 * DDVPeriodicInterface2Class walks records with GetFirstRecord and GetNextRecord and has a getter
 * for each kind of data. Every method is an extern InternalCall on a ComImport class, so the
 * runtime forwards each call to the COM object identified by the class Guid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	/// <summary>
	/// System power state returned by GetPowerMgmtState. Values run from 0 to 6 and cross COM as
	/// the underlying int.
	/// </summary>
	public enum PWRMGMT_SYSTEM_STATE
	{
		ON = 0,
		OFF = 1,
		HYBRID_ENTRY = 2,
		SUSPEND_ENTRY = 3,
		S3_RESUME = 4,
		S4_RESUME = 5,
		RESUMING = 6
	}


	/// <summary>
	/// Record kind returned by GetFirstRecord and GetNextRecord. Values 2 to 25 name data kinds,
	/// 900 to 917 carry SUMMARY names, and 9999 is OTHER. Values 0, 1 and the gaps between the
	/// ranges have no member, so an unexpected code arrives as an unnamed enum value, not an error,
	/// and a switch over this type needs a default branch.
	/// </summary>
	public enum PERIODIC_RECORD_TYPE
	{
		PERIODIC_RECORD_PWRMGMT_STATE = 2,
		PERIODIC_RECORD_PWRMGMT_AC_DC = 3,
		PERIODIC_RECORD_PWRMGMT_ADAPTERTYPE = 4,
		PERIODIC_RECORD_PWRMGMT_LIDSTATE = 5,
		PERIODIC_RECORD_PWRMGMT_DOCKSTATE = 6,
		PERIODIC_RECORD_BATTERY_INFO = 7,
		PERIODIC_RECORD_BATTERY_TIMER = 8,
		PERIODIC_RECORD_CPU_DATA = 9,
		PERIODIC_RECORD_NET_DATA = 10,
		PERIODIC_RECORD_FAN_RPM = 11,
		PERIODIC_RECORD_THERMISTOR_TEMPERATURE = 12,
		PERIODIC_RECORD_MEMORY_DATA = 13,
		PERIODIC_RECORD_LCD_DATA = 14,
		PERIODIC_RECORD_DISK_DATA = 15,
		PERIODIC_RECORD_DISK_TEMPERATURE = 16,
		PERIODIC_RECORD_KERNEL_CRASH_DATA = 17,
		PERIODIC_RECORD_FREEFALL_EVENT = 18,
		PERIODIC_RECORD_PERF_EVENT = 19,
		PERIODIC_RECORD_BIOSLOG = 20,
		PERIODIC_RECORD_CABLE_DATA = 21,
		PERIODIC_RECORD_BLUETOOTH_SCAN_EVENT = 22,
		PERIODIC_RECORD_BLUETOOTH_DATA = 23,
		PERIODIC_RECORD_INTEL_PERF_DATA = 24,
		PERIODIC_RECORD_GRAPHICS_PERF_DATA = 25,
		PERIODIC_RECORD_BATTERY_SUMMARY = 900,
		PERIODIC_RECORD_FAN_SUMMARY = 901,
		PERIODIC_RECORD_THERM_SUMMARY = 902,
		PERIODIC_RECORD_PHYSDISK_SUMMARY = 903,
		PERIODIC_RECORD_LOGDISK_SUMMARY = 904,
		PERIODIC_RECORD_MEMORY_SUMMARY = 905,
		PERIODIC_RECORD_DIMM_SUMMARY = 906,
		PERIODIC_RECORD_SMART_SUMMARY = 907,
		PERIODIC_RECORD_BLUETOOTH_SUMMARY = 908,
		PERIODIC_RECORD_FREEFALL_SUMMARY = 909,
		PERIODIC_RECORD_KERNEL_CRASH_SUMMARY = 910,
		PERIODIC_RECORD_LCD_SUMMARY = 911,
		PERIODIC_RECORD_NET_SUMMARY = 912,
		PERIODIC_RECORD_PERF_SUMMARY = 913,
		PERIODIC_RECORD_PWRMGMT_SUMMARY = 914,
		PERIODIC_RECORD_MONITOR_SUMMARY = 915,
		PERIODIC_RECORD_WWAN_SUMMARY = 916,
		PERIODIC_RECORD_HW_SUMMARY = 917,
		PERIODIC_RECORD_OTHER = 9999
	}


	/// <summary>
	/// Returned by GetAcDcState. Values 0 to 3 name insertion and removal events, and 4 to 6 name
	/// initial states.
	/// </summary>
	public enum AC_DC_STATE
	{
		AC_REMOVED = 0,
		AC_INSERTED = 1,
		BATTERY_REMOVED = 2,
		BATTERY_INSERTED = 3,
		POWER_STATE_INIT = 4,
		POWER_STATE_INIT_AC = 5,
		POWER_STATE_INIT_DC = 6
	}


	/// <summary>
	/// Returned by GetBatteryTimerData together with a battery number.
	/// </summary>
	public enum BATTERY_TIMER_INFO
	{
		BATTERY_TIMER_STARTED = 0,
		BATTERY_TIMER_STOPPED = 1,
		BATTERY_TIMER_OTHER = 2
	}
	/// <summary>
	/// Returned by GetDDVServiceStatus. Values 1 to 7 are consecutive and UNKNOWN is -1, so no
	/// member has the value 0, and a default-initialized variable of this type holds an unnamed
	/// value.
	/// </summary>
	public enum DDV_SERVICE_STATUS
	{
		SERVICE_STATUS_STOPPED = 1,
		SERVICE_STATUS_START_PENDING = 2,
		SERVICE_STATUS_STOP_PENDING = 3,
		SERVICE_STATUS_RUNNING = 4,
		SERVICE_STATUS_CONTINUE_PENDING = 5,
		SERVICE_STATUS_PAUSE_PENDING = 6,
		SERVICE_STATUS_PAUSED = 7,
		SERVICE_STATUS_UNKNOWN = -1
	}


	/// <summary>
	/// Same members and values as DDV_SERVICE_STATUS. Converting between the two is a cast of the
	/// int value.
	/// </summary>
	public enum __MIDL_IDDVConfig2_0001
	{
		SERVICE_STATUS_STOPPED = 1,
		SERVICE_STATUS_START_PENDING = 2,
		SERVICE_STATUS_STOP_PENDING = 3,
		SERVICE_STATUS_RUNNING = 4,
		SERVICE_STATUS_CONTINUE_PENDING = 5,
		SERVICE_STATUS_PAUSE_PENDING = 6,
		SERVICE_STATUS_PAUSED = 7,
		SERVICE_STATUS_UNKNOWN = -1
	}


	/// <summary>
	/// Same members and values as PERIODIC_RECORD_TYPE, including the 900 to 917 range and 9999.
	/// </summary>
	public enum __MIDL_IDDVPeriodic2_0001
	{
		PERIODIC_RECORD_PWRMGMT_STATE = 2,
		PERIODIC_RECORD_PWRMGMT_AC_DC = 3,
		PERIODIC_RECORD_PWRMGMT_ADAPTERTYPE = 4,
		PERIODIC_RECORD_PWRMGMT_LIDSTATE = 5,
		PERIODIC_RECORD_PWRMGMT_DOCKSTATE = 6,
		PERIODIC_RECORD_BATTERY_INFO = 7,
		PERIODIC_RECORD_BATTERY_TIMER = 8,
		PERIODIC_RECORD_CPU_DATA = 9,
		PERIODIC_RECORD_NET_DATA = 10,
		PERIODIC_RECORD_FAN_RPM = 11,
		PERIODIC_RECORD_THERMISTOR_TEMPERATURE = 12,
		PERIODIC_RECORD_MEMORY_DATA = 13,
		PERIODIC_RECORD_LCD_DATA = 14,
		PERIODIC_RECORD_DISK_DATA = 15,
		PERIODIC_RECORD_DISK_TEMPERATURE = 16,
		PERIODIC_RECORD_KERNEL_CRASH_DATA = 17,
		PERIODIC_RECORD_FREEFALL_EVENT = 18,
		PERIODIC_RECORD_PERF_EVENT = 19,
		PERIODIC_RECORD_BIOSLOG = 20,
		PERIODIC_RECORD_CABLE_DATA = 21,
		PERIODIC_RECORD_BLUETOOTH_SCAN_EVENT = 22,
		PERIODIC_RECORD_BLUETOOTH_DATA = 23,
		PERIODIC_RECORD_INTEL_PERF_DATA = 24,
		PERIODIC_RECORD_GRAPHICS_PERF_DATA = 25,
		PERIODIC_RECORD_BATTERY_SUMMARY = 900,
		PERIODIC_RECORD_FAN_SUMMARY = 901,
		PERIODIC_RECORD_THERM_SUMMARY = 902,
		PERIODIC_RECORD_PHYSDISK_SUMMARY = 903,
		PERIODIC_RECORD_LOGDISK_SUMMARY = 904,
		PERIODIC_RECORD_MEMORY_SUMMARY = 905,
		PERIODIC_RECORD_DIMM_SUMMARY = 906,
		PERIODIC_RECORD_SMART_SUMMARY = 907,
		PERIODIC_RECORD_BLUETOOTH_SUMMARY = 908,
		PERIODIC_RECORD_FREEFALL_SUMMARY = 909,
		PERIODIC_RECORD_KERNEL_CRASH_SUMMARY = 910,
		PERIODIC_RECORD_LCD_SUMMARY = 911,
		PERIODIC_RECORD_NET_SUMMARY = 912,
		PERIODIC_RECORD_PERF_SUMMARY = 913,
		PERIODIC_RECORD_PWRMGMT_SUMMARY = 914,
		PERIODIC_RECORD_MONITOR_SUMMARY = 915,
		PERIODIC_RECORD_WWAN_SUMMARY = 916,
		PERIODIC_RECORD_HW_SUMMARY = 917,
		PERIODIC_RECORD_OTHER = 9999
	}


	/// <summary>
	/// Same members and values as PWRMGMT_SYSTEM_STATE.
	/// </summary>
	public enum __MIDL_IDDVPeriodic2_0002
	{
		ON = 0,
		OFF = 1,
		HYBRID_ENTRY = 2,
		SUSPEND_ENTRY = 3,
		S3_RESUME = 4,
		S4_RESUME = 5,
		RESUMING = 6
	}


	/// <summary>
	/// Same members and values as AC_DC_STATE.
	/// </summary>
	public enum __MIDL_IDDVPeriodic2_0003
	{
		AC_REMOVED = 0,
		AC_INSERTED = 1,
		BATTERY_REMOVED = 2,
		BATTERY_INSERTED = 3,
		POWER_STATE_INIT = 4,
		POWER_STATE_INIT_AC = 5,
		POWER_STATE_INIT_DC = 6
	}


	/// <summary>
	/// Same members and values as BATTERY_TIMER_INFO.
	/// </summary>
	public enum __MIDL_IDDVPeriodic2_0004
	{
		BATTERY_TIMER_STARTED = 0,
		BATTERY_TIMER_STOPPED = 1,
		BATTERY_TIMER_OTHER = 2
	}
	/// <summary>
	/// The Guid identifies the COM class. With ClassInterfaceType.None there is no class interface,
	/// so its methods are dispatched through IDDVPeriodic2 and DDVPeriodicInterface2.
	/// </summary>
	[Guid("3B16A7D8-C4EB-4AE5-A562-9ABEA62A3F3F")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class DDVPeriodicInterface2Class : IDDVPeriodic2, DDVPeriodicInterface2
	{
		/// <summary>
		/// Returns the type code and timestamp of the first record, and GetNextRecord returns the
		/// same pair for the following one. The type-specific getters below take no record index or
		/// timestamp argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetFirstRecord([ComAliasName("DDVCollectorSvcApiLib2.PERIODIC_RECORD_TYPE")] out PERIODIC_RECORD_TYPE code, out long timeStamp);
		/// <summary>
		/// Returns void and does not set PreserveSig, so a failing HRESULT from the service comes
		/// back as an exception, not as a value the caller can test.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetNextRecord([ComAliasName("DDVCollectorSvcApiLib2.PERIODIC_RECORD_TYPE")] out PERIODIC_RECORD_TYPE code, out long timeStamp);
		/// <summary>
		/// acState here is a plain int, while GetAcDcState returns the AC_DC_STATE enum.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetPowerMgmtState([ComAliasName("DDVCollectorSvcApiLib2.PWRMGMT_SYSTEM_STATE")] out PWRMGMT_SYSTEM_STATE sysState, out int acState);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetAcDcState([ComAliasName("DDVCollectorSvcApiLib2.AC_DC_STATE")] out AC_DC_STATE state);
		/// <summary>
		/// Returns the adapter rating as an int through an out parameter.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetAcAdapterType(out int watts);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetLidState(out int closed);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetDockState(out int docked);
		/// <summary>
		/// Returns six plain ints in one call. The signature gives no units for current, voltage or
		/// temperature.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetBatteryInfo(out int batteryNum, out int MACode, out int RSOC, out int Current, out int Voltage, out int Temperature);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetBatteryTimerData(out int batteryNum, [ComAliasName("DDVCollectorSvcApiLib2.BATTERY_TIMER_INFO")] out BATTERY_TIMER_INFO info);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetCpuData(out int numProcessors, out int C1, out int C2, out int C3, out int CPUUtilization, out int Throttle);
		/// <summary>
		/// One of only three getters that take an input: a processor number in, one percentage out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetPercentProcessorTime([In] int cpuNum, out int percentProcessorTime);
		/// <summary>
		/// Both strings come across as BSTRs. The marshaler converts each to a managed string and
		/// frees the native copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetNetData([MarshalAs(UnmanagedType.BStr)] out string name, out long bytesPerSec, [MarshalAs(UnmanagedType.BStr)] out string macAddr, out int acState, out int wlanFlags);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetThermTemperature(out int thermistorNum, out int Temperature);
		/// <summary>
		/// All three values are unsigned 64-bit, so large memory sizes cannot overflow them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetMemoryData(out ulong pagesPerSec, out ulong freeMem, out ulong availMem);
		/// <summary>
		/// Read and write estimates are ulong, while the three time percentages are int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetDiskData(out int diskNum, out ulong estimatedReads, out ulong estimatedWrites, out int percentDiskReadTime, out int percentDiskWriteTime, out int percentDiskIdleTime);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetDiskTemperature(out int diskNum, out int Temperature);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetPerfEvent(out int processorQueueLength, out int threadCount);
		/// <summary>
		/// Takes a processor number as uint, and here acState is uint rather than the int used
		/// elsewhere. The frequency comes back as a float.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetIntelPerfData([In] uint Cpu, out uint acState, out float ActiveFreq);
		/// <summary>
		/// Takes a GPU number in and returns seven uint values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetGraphicsPerfData([In] uint gpu, out uint acState, out uint gpuUtilization, out uint memUtilization, out uint engineUtilization, out uint busUtilization, out uint fanSpeedPercent, out uint temperatureC);
	}
	/// <summary>
	/// Members are distinct powers of two, so they combine with bitwise OR. For example, BATTERY |
	/// PROCESSOR = 1 | 8 = 9, and all eight together give 255. The enum has no [Flags] attribute,
	/// so ToString on a combination such as 9 prints the number.
	/// </summary>
	public enum DDV_DATA_FILTERS
	{
		DDV_DATA_FILTER_BATTERY = 1,
		DDV_DATA_FILTER_THERMAL = 2,
		DDV_DATA_FILTER_FAN = 4,
		DDV_DATA_FILTER_PROCESSOR = 8,
		DDV_DATA_FILTER_MEMORY = 16,
		DDV_DATA_FILTER_NETWORK = 32,
		DDV_DATA_FILTER_STORAGE = 64,
		DDV_DATA_FILETER_GRAPHICS = 128
	}


	/// <summary>
	/// Same members and values as DDV_DATA_FILTERS.
	/// </summary>
	public enum __MIDL_IDDVGenSummary2_0001
	{
		DDV_DATA_FILTER_BATTERY = 1,
		DDV_DATA_FILTER_THERMAL = 2,
		DDV_DATA_FILTER_FAN = 4,
		DDV_DATA_FILTER_PROCESSOR = 8,
		DDV_DATA_FILTER_MEMORY = 16,
		DDV_DATA_FILTER_NETWORK = 32,
		DDV_DATA_FILTER_STORAGE = 64,
		DDV_DATA_FILETER_GRAPHICS = 128
	}
	/// <summary>
	/// Marked FCanCreate, so new on this ComImport class activates the COM object identified by
	/// this Guid. Each of its methods has the same signature as a method on one of the five
	/// interfaces it lists.
	/// </summary>
	[Guid("E8212983-3D8A-4D0D-AA53-17EA32D97FBE")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class DDVComInterface2Class : IDDVInfo2, DDVComInterface2, IDDVRawPeriodicInterface2, IDDVGenSummary2, IDDVConfig2
	{
		/// <summary>
		/// Returns the version as a BSTR string plus three ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetProductVersion([MarshalAs(UnmanagedType.BStr), Out] out string versionString, out int majorVer, out int minorVer, out int buildNum);
		/// <summary>
		/// The BSTR return is converted to a managed string. The same holds for GetSummaryFolder
		/// and GetAlertFolder.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetInstallationFolder();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetSummaryFolder();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetAlertFolder();
		/// <summary>
		/// The returned interface pointer is wrapped as a DDVPeriodicInterface2, the object on
		/// which the record walk runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern DDVPeriodicInterface2 GetPeriodicInstance();
		/// <summary>
		/// Takes a start and an end timestamp, a DDV_DATA_FILTERS bitmask and a full path string.
		/// For example, filters = BATTERY | THERMAL passes the value 3.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GenerateSummaryFromPeriodicSnapshots([In] long startTimeStampUtc, [In] long endTimeStampUtc, [In, ComAliasName("DDVCollectorSvcApiLib2.DDV_DATA_FILTERS")] DDV_DATA_FILTERS filters, [In, MarshalAs(UnmanagedType.BStr)] string summaryXmlFullPath);
		/// <summary>
		/// The no-argument form of summary generation.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GenerateSummary();
		/// <summary>
		/// Returns an int enabled flag as well as the DDV_SERVICE_STATUS value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetDDVServiceStatus(out int serviceEnabled, [ComAliasName("DDVCollectorSvcApiLib2.DDV_SERVICE_STATUS")] out DDV_SERVICE_STATUS serviceStatus);
		/// <summary>
		/// The client name travels as a BSTR input, and a null string is marshaled as a null BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void TurnOnPerformanceMode([In, MarshalAs(UnmanagedType.BStr)] string clientName);
		/// <summary>
		/// Takes the same kind of client name input as TurnOnPerformanceMode.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void TurnOffPerformanceMode([In, MarshalAs(UnmanagedType.BStr)] string clientName);
	}
}
