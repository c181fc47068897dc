/*
 * Message versions from which a configuration message changes its layout.
 */
namespace JALBEBEXConfigNew
{
    public static class ConfigVersion
    {
        /// <summary>
        /// From version 265 (0x0109) the DHCP timeout travels in the system information message.
        /// </summary>
        public const int VER_SET_DHCP_MSG_v_265 = 265;
    }
}
