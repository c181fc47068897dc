/*
 * Lists the grouping choices; None is zero, so it is the enum's default value.
 */
using System.Net.Sockets;
using ObdaTia;
using ElteRa;
using JALBEBEXConfigNew;
using SelbeVex;


namespace SelvoNix
{
	public enum GroupingMethod { None, ByType, ByIPAddress, BySubDomain, ByCustomized}
}
