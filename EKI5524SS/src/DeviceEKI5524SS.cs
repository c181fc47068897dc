/*
 * Common base of the EKI-5524SS switches (EKI-5524SS-ST): the EKI-5525 unmanaged switch.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI5524SS
{
    public abstract class DeviceEKI5524SS : EKI5525.DeviceEKI5525
    {
    }
}
