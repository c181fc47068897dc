/*
 * One serial port of the host as HostComPortEnumerator lists it: a system port, or a virtual COM
 * (VCOM) port of the VCOM driver together with its mapping to a device's serial port (device
 * model, MACs and addresses, the device's port number, and the connection and serial settings that
 * the driver keeps for it). The mapping forms fill one in to map a port, and the export and import
 * of mappings read and write these fields.
 */
using System;

namespace SelbeVex
{
    public class HostComPortInfo
    {
        private string m_PortName;
        private uint m_PortIndex;
        private bool m_IsComPort = true;
        private bool m_IsEDGVComPort = false;
        private bool m_ValidExtention1 = false;
        private string m_Addr1 = String.Empty;
        private string m_Addr2 = String.Empty;
        private MACAddress m_Mac1 = new MACAddress();
        private MACAddress m_Mac2 = new MACAddress();
        private uint m_Port;
        private uint m_Model;
        private uint m_Mode;
        private uint m_AutoConnect;
        private uint m_TcpRecvTimeout;
        private uint m_ConnDelay;
        private uint m_ConnTimeout;
        private uint m_InitDelay;
        private uint m_CloseDelay;
        private uint m_BaudRate;
        private uint m_Parity;
        private uint m_DataBits;
        private uint m_StopBits;
        private uint m_FlowControl;
        private uint m_IgnorePurge;

        /// <summary>
        /// portIndex is the COM number, so COM12 has index 12.
        /// </summary>
        public HostComPortInfo(string portName, uint portIndex)
        {
            m_PortName = portName;
            m_PortIndex = portIndex;
        }

        #region Port
        public string PortName
        {
            get { return m_PortName; }
            set { m_PortName = value; }
        }

        public uint PortIndex
        {
            get { return m_PortIndex; }
            set { m_PortIndex = value; }
        }

        /// <summary>
        /// False for the entries of the ports class that are no serial ports (printer ports).
        /// </summary>
        public bool IsComPort
        {
            get { return m_IsComPort; }
            set { m_IsComPort = value; }
        }

        /// <summary>
        /// True for a virtual COM port of the VCOM driver.
        /// </summary>
        public bool IsEDGVComPort
        {
            get { return m_IsEDGVComPort; }
            set { m_IsEDGVComPort = value; }
        }

        /// <summary>
        /// True when the driver keeps the extension settings (Mode and the timeouts and serial
        /// settings from TcpRecvTimeout on) for this port.
        /// </summary>
        public bool ValidExtention1
        {
            get { return m_ValidExtention1; }
            set { m_ValidExtention1 = value; }
        }
        #endregion

        #region Mapping
        public string Addr1
        {
            get { return m_Addr1; }
            set { m_Addr1 = value; }
        }

        public string Addr2
        {
            get { return m_Addr2; }
            set { m_Addr2 = value; }
        }

        public MACAddress Mac1
        {
            get { return m_Mac1; }
            set { m_Mac1 = value; }
        }

        public MACAddress Mac2
        {
            get { return m_Mac2; }
            set { m_Mac2 = value; }
        }

        /// <summary>
        /// The device's serial port number (1 = its first port).
        /// </summary>
        public uint Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        /// <summary>
        /// The device type id of the mapped device.
        /// </summary>
        public uint Model
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        public uint Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        public uint AutoConnect
        {
            get { return m_AutoConnect; }
            set { m_AutoConnect = value; }
        }
        #endregion

        #region Extension settings
        public uint TcpRecvTimeout
        {
            get { return m_TcpRecvTimeout; }
            set { m_TcpRecvTimeout = value; }
        }

        public uint ConnDelay
        {
            get { return m_ConnDelay; }
            set { m_ConnDelay = value; }
        }

        public uint ConnTimeout
        {
            get { return m_ConnTimeout; }
            set { m_ConnTimeout = value; }
        }

        public uint InitDelay
        {
            get { return m_InitDelay; }
            set { m_InitDelay = value; }
        }

        public uint CloseDelay
        {
            get { return m_CloseDelay; }
            set { m_CloseDelay = value; }
        }

        public uint BaudRate
        {
            get { return m_BaudRate; }
            set { m_BaudRate = value; }
        }

        public uint Parity
        {
            get { return m_Parity; }
            set { m_Parity = value; }
        }

        public uint DataBits
        {
            get { return m_DataBits; }
            set { m_DataBits = value; }
        }

        public uint StopBits
        {
            get { return m_StopBits; }
            set { m_StopBits = value; }
        }

        public uint FlowControl
        {
            get { return m_FlowControl; }
            set { m_FlowControl = value; }
        }

        public uint IgnorePurge
        {
            get { return m_IgnorePurge; }
            set { m_IgnorePurge = value; }
        }
        #endregion
    }
}
