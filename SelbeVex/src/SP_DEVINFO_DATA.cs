/*
 * SetupAPI device information element (setupapi.h SP_DEVINFO_DATA), passed by the driver
 * comparison callback PSP_DETSIG_CMPPROC.
 */
using System;
using System.Runtime.InteropServices;

namespace SelbeVex
{
	[StructLayout(LayoutKind.Sequential)]
	public struct SP_DEVINFO_DATA
	{
		public uint cbSize;
		public Guid ClassGuid;
		public uint DevInst;
		public IntPtr Reserved;
	}
}
