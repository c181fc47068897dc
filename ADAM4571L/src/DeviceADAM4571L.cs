/*
 * Common base of the ADAM-4571L models (ADAM-4570L, ADAM-4571L-DE): the new-protocol ADAM-4571 device.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and port counts.
 */
namespace ADAM4571L
{
    public abstract class DeviceADAM4571L : ADAM4571.DeviceADAM4571
    {
    }
}
