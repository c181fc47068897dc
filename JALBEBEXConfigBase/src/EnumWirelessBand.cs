/*
 * Two band values with ushort storage; implicit numbering makes BAND_2GHz 0 and BAND_5GHz 1.
 */
namespace JALBEBEXConfigBase
{
    public enum EnumWirelessBand : ushort
    {
        BAND_2GHz,
        BAND_5GHz,
    }
}
