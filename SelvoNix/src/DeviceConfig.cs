using System.Collections;

using JALBEBEXConfigBase;

namespace SelvoNix
{
    /// <summary>
    /// Device settings chosen on the wizard's configuration page: name, serial port type and one
    /// EthernetConfig per Ethernet interface.
    /// </summary>
    public class DeviceConfig
    {
        public DeviceConfig(string deviceName, EnumPortType portType, ArrayList ethernetConfigs)
        {
            this.deviceName = deviceName;
            this.portType = portType;
            this.ethernetConfigs = ethernetConfigs;
        }

        #region Properties

        string deviceName = string.Empty;
        EnumPortType portType;
        ArrayList ethernetConfigs = new ArrayList();

        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }
        public EnumPortType PortType
        {
            get { return portType; }
            set { portType = value; }
        }
        public ArrayList EthernetConfigs
        {
            get { return ethernetConfigs; }
            set { ethernetConfigs = value; }
        }
        #endregion
    }
}
