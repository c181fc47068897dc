/*
 * Message versions from which a feature is carried. SysInfoV2 sends and reads the per-port DHCP
 * timeout from message version 265 (0x0109) on.
 */
namespace ObdaTia
{
	public enum SupportedMassageBase
	{
		V1BasicV26 = 0x0109
	}
}
