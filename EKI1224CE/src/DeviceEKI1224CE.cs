/*
 * Common base of the EKI-1224-CE models (EKI-1224-CT): the EKI-1221-BE device family.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI1224CE
{
    public abstract class DeviceEKI1224CE : EKI1221BE.DeviceEKI1221BE
    {
    }
}
