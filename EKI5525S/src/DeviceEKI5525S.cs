/*
 * Common base of the EKI-5525S switches (EKI-5525S-SC, EKI-5525S-ST): the EKI-5525 unmanaged switch.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI5525S
{
    public abstract class DeviceEKI5525S : EKI5525.DeviceEKI5525
    {
    }
}
