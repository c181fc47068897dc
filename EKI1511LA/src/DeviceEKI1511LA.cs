/*
 * Common base of the EKI-1511LA models (EKI-1511X-B): the EKI-1322 device family.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace EKI1511LA
{
    public abstract class DeviceEKI1511LA : EKI1322.DeviceEKI1322
    {
    }
}
