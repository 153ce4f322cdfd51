/*
 * Runs every job of the library as a caller would: connects to the service, reads its version and
 * folders, toggles performance mode, walks the periodic records with each kind's getter, and has
 * the service write a filtered summary to the temp folder and the default summary.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using DDVCollectorSvcApiLib2;

namespace Example
{
	static class Program
	{
		/// <summary>
		/// Each step feeds the next: the timestamps seen while walking the records become the
		/// window of the filtered summary. With the records the tests use (timestamps 50 to 340),
		/// the walk leaves first at 50 and last at 340, so the summary covers 50..340.
		/// </summary>
		static void Main()
		{
			// Creating the class connects to the service at once, and the tests show the
			// constructor throws COMException when no service can be reached.
			var service = new DDVComInterface2Class();
			service.GetProductVersion(out var version, out var major, out var minor, out var build);
			Console.WriteLine($"version {version} ({major}.{minor}.{build})");
			Console.WriteLine($"installed in {service.GetInstallationFolder()}, summaries in {service.GetSummaryFolder()}, alerts in {service.GetAlertFolder()}");

			service.GetDDVServiceStatus(out var enabled, out var status);
			Console.WriteLine($"service enabled {enabled}, {status}");
			// Performance mode pauses the service while any named client holds it on, so it is
			// turned off with the same name to release this program's hold.
			service.TurnOnPerformanceMode("Example");
			service.GetDDVServiceStatus(out enabled, out status);
			Console.WriteLine($"performance mode on: {status}");
			service.TurnOffPerformanceMode("Example");

			IDDVPeriodic2 periodic = service.GetPeriodicInstance();
			// Starting from the opposite extremes makes the first record's timestamp set both
			// first and last on the first pass.
			long first = long.MaxValue, last = long.MinValue;
			// The loop has no exit of its own: GetNextRecord past the last record throws
			// COMException, and the catch below ends the walk.
			try {
				periodic.GetFirstRecord(out var code, out var time);
				while (true) {
					first = Math.Min(first, time);
					last = Math.Max(last, time);
					// Values must run before GetNextRecord because every getter reads whichever
					// record is current.
					Console.WriteLine($"{time} {code}: {Values(periodic, code)}");
					periodic.GetNextRecord(out code, out time);
				}
			} catch (COMException) {
				Console.WriteLine("end of records");
			}

			var path = Path.Combine(Path.GetTempPath(), "ddv-summary.xml");
			// The filter flags combine bitwise, and only records of the chosen kinds inside the
			// window are written; the tests show a record stamped exactly at the window's start is
			// kept.
			service.GenerateSummaryFromPeriodicSnapshots(first, last, DDV_DATA_FILTERS.DDV_DATA_FILTER_BATTERY | DDV_DATA_FILTERS.DDV_DATA_FILTER_PROCESSOR | DDV_DATA_FILTERS.DDV_DATA_FILTER_NETWORK, path);
			Console.WriteLine($"summary of {first}..{last} written to {path}");
			// GenerateSummary takes no arguments and writes summary.xml into the summary folder
			// with every record.
			service.GenerateSummary();
			Console.WriteLine($"default summary written to {Path.Combine(service.GetSummaryFolder(), "summary.xml")}");
		}

		/// <summary>
		/// Picks the getter that matches the current record's kind, since a getter for any other
		/// kind throws COMException.
		/// </summary>
		static string Values(IDDVPeriodic2 p, PERIODIC_RECORD_TYPE code)
		{
			switch (code) {
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PWRMGMT_STATE:
				p.GetPowerMgmtState(out var sysState, out var acState);
				return $"{sysState}, acState {acState}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PWRMGMT_AC_DC:
				p.GetAcDcState(out var acDc);
				return acDc.ToString();
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PWRMGMT_ADAPTERTYPE:
				p.GetAcAdapterType(out var watts);
				return $"{watts} W";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PWRMGMT_LIDSTATE:
				p.GetLidState(out var closed);
				return $"closed {closed}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PWRMGMT_DOCKSTATE:
				p.GetDockState(out var docked);
				return $"docked {docked}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_BATTERY_INFO:
				p.GetBatteryInfo(out var battery, out var maCode, out var rsoc, out var current, out var voltage, out var temperature);
				return $"battery {battery}, MA code {maCode}, RSOC {rsoc}, current {current}, voltage {voltage}, temperature {temperature}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_BATTERY_TIMER:
				p.GetBatteryTimerData(out battery, out var info);
				return $"battery {battery}, {info}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_CPU_DATA:
				// For a record "2 10 20 30 45 0 40 50" this reads 2 processors, C1 10, C2 20, C3
				// 30, utilization 45, throttle 0. The loop then reads 40% and 50% for cpu0 and
				// cpu1.
				p.GetCpuData(out var cpus, out var c1, out var c2, out var c3, out var utilization, out var throttle);
				var text = $"{cpus} processors, C1 {c1}, C2 {c2}, C3 {c3}, utilization {utilization}, throttle {throttle}";
				// The count from GetCpuData bounds the loop, because an index at or past it throws
				// ArgumentException.
				for (int cpu = 0; cpu < cpus; cpu++) {
					p.GetPercentProcessorTime(cpu, out var percent);
					text += $", cpu{cpu} {percent}%";
				}
				return text;
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_NET_DATA:
				p.GetNetData(out var name, out var bytesPerSec, out var mac, out acState, out var wlanFlags);
				return $"{name} {mac}, {bytesPerSec} B/s, acState {acState}, wlanFlags {wlanFlags}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_THERMISTOR_TEMPERATURE:
				p.GetThermTemperature(out var thermistor, out temperature);
				return $"thermistor {thermistor}, temperature {temperature}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_MEMORY_DATA:
				p.GetMemoryData(out var pages, out var free, out var avail);
				return $"pages/s {pages}, free {free}, available {avail}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_DISK_DATA:
				p.GetDiskData(out var disk, out var reads, out var writes, out var readTime, out var writeTime, out var idleTime);
				return $"disk {disk}, reads {reads}, writes {writes}, read {readTime}%, write {writeTime}%, idle {idleTime}%";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_DISK_TEMPERATURE:
				p.GetDiskTemperature(out disk, out temperature);
				return $"disk {disk}, temperature {temperature}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_PERF_EVENT:
				p.GetPerfEvent(out var queue, out var threads);
				return $"processor queue {queue}, threads {threads}";
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_INTEL_PERF_DATA:
				// No getter here gives the processor count, so Indexed probes indices 0, 1, ... in
				// turn. For the record "1 2400.5 1800.25" this gives cpu0 at 2400.5 MHz and cpu1
				// at 1800.25 MHz.
				return Indexed(i => { p.GetIntelPerfData(i, out var ac, out var freq); return $"acState {ac}, cpu{i} {freq} MHz"; });
			case PERIODIC_RECORD_TYPE.PERIODIC_RECORD_GRAPHICS_PERF_DATA:
				return Indexed(i => {
					p.GetGraphicsPerfData(i, out var ac, out var gpu, out var mem, out var engine, out var bus, out var fan, out var temp);
					return $"acState {ac}, gpu{i} {gpu}% memory {mem}% engine {engine}% bus {bus}% fan {fan}% {temp} C";
				});
			default:
				// Kinds without a case return text instead of throwing, so the walk in Main goes
				// on past them.
				return "no getter for this kind";
			}
		}

		/// <summary>
		/// Reads an indexed getter for each processor or GPU until the record has no more.
		/// </summary>
		static string Indexed(Func<uint, string> read)
		{
			// The loop can only end through the catch, and exceptions other than ArgumentException
			// pass through to the caller.
			var parts = new System.Collections.Generic.List<string>();
			try {
				for (uint i = 0; ; i++)
					parts.Add(read(i));
			} catch (ArgumentException) {
				// The entries read so far are joined with "; ", for example "acState 1, cpu0
				// 2400.5 MHz; acState 1, cpu1 1800.25 MHz".
				return string.Join("; ", parts);
			}
		}
	}
}
