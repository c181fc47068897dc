/*
 * Values of SinglePortBaseInfoV2.UsdgProto, the data-mode protocol of a serial port; they are the
 * values of JALBEBEXConfigBase.EnumUsdgProtocol, which that class switches on.
 */
using JALBEBEXConfigBase;

namespace ObdaTia
{
	public static class JalbebexProto
	{
		public const ushort cTCP = (ushort)EnumUsdgProtocol.TCP;
		public const ushort cUDP = (ushort)EnumUsdgProtocol.UDP;
	}
}
