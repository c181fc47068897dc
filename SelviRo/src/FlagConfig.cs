/*
 * Declares an enumeration whose only member, ForceAscii, has the value 2.
 */
namespace SelviRo
{
    public enum FlagConfig
    {
        ForceAscii = 2,
    }
}
