/*
 * Defines the same three port init modes twice: sequential values 0–2, and distinct bits.
 */
namespace SelviRo
{
    public enum UsdgPortInitMode
    {
        Disable,

        Control,

        Data,
    }

    /// <summary>
    /// Each value equals 1 shifted left by the matching mode, e.g. Data: 1 &lt;&lt; 2 = 4.
    /// </summary>
    public enum UsdgPortInitModeFlag
    {
        Disable = 1,

        Control = 2,

        Data = 4,
    }
}
