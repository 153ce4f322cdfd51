/*
 * Declares the coclass interface of DDVPeriodicInterface2Class. It derives from IDDVPeriodic2,
 * shares its Guid and adds no members, so the object that GetPeriodicInstance returns is used
 * through IDDVPeriodic2.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[Guid("9BD7C3E5-4934-4A1D-8321-42AE00A6FDD2")]
	[CoClass(typeof(DDVPeriodicInterface2Class))]
	public interface DDVPeriodicInterface2 : IDDVPeriodic2
	{
	}
}
