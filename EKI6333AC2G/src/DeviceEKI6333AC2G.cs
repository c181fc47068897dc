/*
 * Common base of the EKI-6333AC-2G wireless access point clients (EKI-6333AC-1GP, EKI-6333AC-1GPO
 * and EKI-6333AX-1GPO): the wireless AP client device with the group and port counts that its
 * models share (one Ethernet port, no serial, fiber, SFP or combo ports), as the EKI-6333AC-A has.
 * The class is abstract: it carries no type id of its own, so DeviceManager registers only its
 * models, each of which names its own type, pictures and Ethernet/wireless counts.
 */
namespace EKI6333AC2G
{
    public abstract class DeviceEKI6333AC2G : ObdaTia.WirelessAPClientBase
    {
        private static readonly ushort DEVICEGROUP = 0x0004;

        public override ushort DeviceGroup { get { return DEVICEGROUP; } }
        public override ushort ComPortAmount { get { return 0x0000; } }
        public override ushort FiberPortAmount { get { return 0x0000; } }
        public override ushort SFPPortAmount { get { return 0x0000; } }
        public override ushort ComboPortAmount { get { return 0x0000; } }
    }
}
