/*
 * Common base of the EKI-1362-MB models (EKI-1362-MB-CE): the EKI-1362 device.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI1362MB
{
    public abstract class DeviceEKI1362MB : EKI1362.DeviceEKI1362
    {
    }
}
