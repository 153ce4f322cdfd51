/*
 * Declares the coclass interface of DDVComInterface2Class. It derives from IDDVInfo2, the class's
 * default interface, shares its Guid and adds no members, so new DDVComInterface2() activates
 * DDVComInterface2Class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DDVCollectorSvcApiLib2
{
	[ComImport]
	[Guid("03403986-E308-4033-9BB4-F7A9EB646219")]
	[CoClass(typeof(DDVComInterface2Class))]
	public interface DDVComInterface2 : IDDVInfo2
	{
	}
}
