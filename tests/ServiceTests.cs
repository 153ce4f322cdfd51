/*
 * Tests each job of the library through DDVComInterface2Class against the COM stand-in in stubs/,
 * which serves the service from the folder named by DDV_HOME. DDV_HOME is process-wide, so the
 * tests run serially, each with a folder of its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using DDVCollectorSvcApiLib2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DDVCollectorSvcApiLib2.Tests
{
	public class ServiceTests
	{
		/// <summary>
		/// Each line holds a kind code, a timestamp, and then the values that kind's getter
		/// returns, in order. For example, "7 50 ..." is a battery record at 50 with battery 0, MA
		/// code 1, RSOC 80, current -500, voltage 12000 and temperature 30. The timestamps rise
		/// from 50 to 340.
		/// </summary>
		const string Records =
			"7 50 0 1 80 -500 12000 30\n" +
			"9 100 2 10 20 30 45 0 40 50\n" +
			"10 160 eth0 125000 00:11:22:33:44:55 1 0\n" +
			"13 220 12 4096 8192\n" +
			"24 280 1 2400.5 1800.25\n" +
			"25 340 1 70 30 20 10 55 65\n";

		/// <summary>
		/// A fresh GUID-named folder keeps each test's files apart. DDV_HOME must be set before any
		/// DDVComInterface2Class is created, because the constructor reads it.
		/// </summary>
		static string MakeHome()
		{
			var home = Path.Combine(Path.GetTempPath(), "ddv-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			File.WriteAllText(Path.Combine(home, "version"), "4.2.17.0\n");
			File.WriteAllText(Path.Combine(home, "periodic.txt"), Records);
			Environment.SetEnvironmentVariable("DDV_HOME", home);
			return home;
		}

		[Fact]
		public void ConnectsAndReadsVersionAndFolders()
		{
			var home = MakeHome();
			var service = new DDVComInterface2Class();
			service.GetProductVersion(out var version, out var major, out var minor, out var build);
			// The four-part version string gives only major, minor and build, so the trailing 0 is
			// not returned.
			Assert.Equal(("4.2.17.0", 4, 2, 17), (version, major, minor, build));
			Assert.Equal(home, service.GetInstallationFolder());
			// The summary and alert folders are fixed subfolders of the home folder.
			Assert.Equal(home + "/Summary", service.GetSummaryFolder());
			Assert.Equal(home + "/Alerts", service.GetAlertFolder());
		}

		[Fact]
		public void ConnectingWithoutTheServiceThrows()
		{
			// Clearing DDV_HOME leaves the constructor no service to reach.
			Environment.SetEnvironmentVariable("DDV_HOME", null);
			Assert.Throws<COMException>(() => new DDVComInterface2Class());
		}

		[Fact]
		public void WalksRecordsAndReadsEachKind()
		{
			MakeHome();
			IDDVPeriodic2 periodic = new DDVComInterface2Class().GetPeriodicInstance();
			periodic.GetFirstRecord(out var code, out var time);
			Assert.Equal((PERIODIC_RECORD_TYPE.PERIODIC_RECORD_BATTERY_INFO, 50L), (code, time));
			periodic.GetBatteryInfo(out var battery, out var maCode, out var rsoc, out var current, out var voltage, out var temperature);
			Assert.Equal((0, 1, 80, -500, 12000, 30), (battery, maCode, rsoc, current, voltage, temperature));
			periodic.GetNextRecord(out code, out time);
			Assert.Equal((PERIODIC_RECORD_TYPE.PERIODIC_RECORD_CPU_DATA, 100L), (code, time));
			// The CPU record lists 2 processors followed by 40 and 50, so index 1 gives 50.
			periodic.GetPercentProcessorTime(1, out var percent);
			Assert.Equal(50, percent);
			periodic.GetNextRecord(out code, out time);
			// The getter may run before the code is checked, as long as it runs before the next
			// GetNextRecord moves off this record.
			periodic.GetNetData(out var name, out var bytesPerSec, out var mac, out var acState, out var wlanFlags);
			Assert.Equal((PERIODIC_RECORD_TYPE.PERIODIC_RECORD_NET_DATA, 160L), (code, time));
			Assert.Equal(("eth0", 125000L, "00:11:22:33:44:55", 1, 0), (name, bytesPerSec, mac, acState, wlanFlags));
			periodic.GetNextRecord(out code, out time);
			periodic.GetMemoryData(out var pages, out var free, out var avail);
			Assert.Equal((12UL, 4096UL, 8192UL), (pages, free, avail));
			periodic.GetNextRecord(out code, out time);
			periodic.GetIntelPerfData(1, out var intelAcState, out var freq);
			Assert.Equal((1u, 1800.25f), (intelAcState, freq));
			periodic.GetNextRecord(out code, out time);
			Assert.Equal((PERIODIC_RECORD_TYPE.PERIODIC_RECORD_GRAPHICS_PERF_DATA, 340L), (code, time));
			// After the sixth record the walk ends in a COMException with this exact HRESULT,
			// which the example relies on to stop.
			var ex = Assert.Throws<COMException>(() => periodic.GetNextRecord(out code, out time));
			Assert.Equal(unchecked((int)0x80070103), ex.ErrorCode);
		}

		[Fact]
		public void GettersRejectTheWrongKindAndIndexesPastTheRecord()
		{
			MakeHome();
			IDDVPeriodic2 periodic = new DDVComInterface2Class().GetPeriodicInstance();
			// Before GetFirstRecord there is no current record, so a getter throws COMException. A
			// getter for the wrong kind throws the same way, while an index past the record throws
			// ArgumentException instead.
			Assert.Throws<COMException>(() => periodic.GetLidState(out _));
			periodic.GetFirstRecord(out _, out _);
			Assert.Throws<COMException>(() => periodic.GetCpuData(out _, out _, out _, out _, out _, out _));
			periodic.GetNextRecord(out _, out _);
			Assert.Throws<ArgumentException>(() => periodic.GetPercentProcessorTime(2, out _));
		}

		[Fact]
		public void SummarizesAWindowOfFilteredRecords()
		{
			var home = MakeHome();
			var path = Path.Combine(home, "window.xml");
			// Only kinds 9 (at 100) and 24 (at 280) survive the window and filters. Kind 7 at 50
			// and kind 25 at 340 fall outside 100..300.
			new DDVComInterface2Class().GenerateSummaryFromPeriodicSnapshots(100, 300, DDV_DATA_FILTERS.DDV_DATA_FILTER_BATTERY | DDV_DATA_FILTERS.DDV_DATA_FILTER_PROCESSOR, path);
			var records = XDocument.Load(path).Root.Elements("Record").Select(r => (string)r.Attribute("type") + "@" + (string)r.Attribute("timeStamp") + ":" + r.Value);
			Assert.Equal(new[] { "9@100:2 10 20 30 45 0 40 50", "24@280:1 2400.5 1800.25" }, records);
		}

		[Fact]
		public void WritesTheDefaultSummaryWithEveryRecord()
		{
			var home = MakeHome();
			var service = new DDVComInterface2Class();
			service.GenerateSummary();
			var summary = XDocument.Load(Path.Combine(service.GetSummaryFolder(), "summary.xml")).Root;
			// The default summary has no window or filter, so it holds all six records.
			Assert.Equal(6, summary.Elements("Record").Count());
			// An empty output path is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => service.GenerateSummaryFromPeriodicSnapshots(0, 1, DDV_DATA_FILTERS.DDV_DATA_FILTER_BATTERY, ""));
		}

		[Fact]
		public void PerformanceModePausesTheServiceUntilTheLastClientReleasesIt()
		{
			MakeHome();
			var service = new DDVComInterface2Class();
			// Each status read also checks that the service reports itself enabled.
			Func<DDV_SERVICE_STATUS> status = () => { service.GetDDVServiceStatus(out var enabled, out var s); Assert.Equal(1, enabled); return s; };
			Assert.Equal(DDV_SERVICE_STATUS.SERVICE_STATUS_RUNNING, status());
			service.TurnOnPerformanceMode("A");
			Assert.Equal(DDV_SERVICE_STATUS.SERVICE_STATUS_PAUSED, status());
			service.TurnOnPerformanceMode("B");
			// Releasing A leaves B's hold in place, so the service stays paused until B releases
			// too.
			service.TurnOffPerformanceMode("A");
			Assert.Equal(DDV_SERVICE_STATUS.SERVICE_STATUS_PAUSED, status());
			service.TurnOffPerformanceMode("B");
			Assert.Equal(DDV_SERVICE_STATUS.SERVICE_STATUS_RUNNING, status());
			// Null or empty client names are rejected whether turning the mode on or off.
			Assert.Throws<ArgumentException>(() => service.TurnOnPerformanceMode(null));
			Assert.Throws<ArgumentException>(() => service.TurnOffPerformanceMode(""));
		}
	}
}
