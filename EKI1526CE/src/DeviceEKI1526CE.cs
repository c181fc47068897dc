/*
 * Common base of the EKI-1526-CE models (EKI-1526NL-CE): the EKI-1521-BE device family.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI1526CE
{
    public abstract class DeviceEKI1526CE : EKI1521BE.DeviceEKI1521BE
    {
    }
}
