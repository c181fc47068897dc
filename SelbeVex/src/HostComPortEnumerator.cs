/*
 * Lists the host's serial ports: the system ports through System.IO.Ports, and the virtual COM
 * (VCOM) ports through the VCOM driver, and maps, remaps and removes virtual ports there. The list
 * is read once, when the enumerator is made (LocalSerialPortManager makes a new one to reload);
 * whether a COM number is free is asked afresh each time, so that ports mapped one after another
 * see each other. COM numbers run from 1 to 4096, the range the Windows COM database arbitrates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using VcomDriver;

namespace SelbeVex
{
    public class HostComPortEnumerator : IEnumerable
    {
        public const uint MaxComPortIndex = 4096;

        private ArrayList m_Ports = new ArrayList();
        private bool m_Disposed = false;

        public HostComPortEnumerator()
        {
            List<VcomPort> virtualPorts = ReadVirtualPorts();
            foreach (string name in ReadSystemPortNames(virtualPorts))
            {
                m_Ports.Add(new HostComPortInfo(name, GetIndexFromName(name)));
            }
            foreach (VcomPort port in virtualPorts)
            {
                m_Ports.Add(ToHostComPortInfo(port));
            }
        }

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            return m_Ports.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The first COM number from which count numbers in a row are free, or 0 when there is
        /// none.
        /// </summary>
        public int GetFreeComPortIndex(int count)
        {
            if (count < 1)
            {
                count = 1;
            }
            Hashtable used = GetUsedIndexes();
            for (uint start = 1; start + (uint)count - 1 <= MaxComPortIndex; start++)
            {
                uint n = 0;
                while (n < (uint)count && !used.ContainsKey(start + n))
                {
                    n++;
                }
                if (n == (uint)count)
                {
                    return (int)start;
                }
                // The numbers up to the used one cannot start a free run either.
                start += n;
            }
            return 0;
        }

        /// <summary>
        /// Every free COM number (uint), in ascending order.
        /// </summary>
        public ArrayList GetUnusedComPortIndex()
        {
            Hashtable used = GetUsedIndexes();
            ArrayList unused = new ArrayList();
            for (uint index = 1; index <= MaxComPortIndex; index++)
            {
                if (!used.ContainsKey(index))
                {
                    unused.Add(index);
                }
            }
            return unused;
        }

        public bool IsComPortFree(uint index)
        {
            if (index < 1 || index > MaxComPortIndex)
            {
                return false;
            }
            return !GetUsedIndexes().ContainsKey(index);
        }

        /// <summary>
        /// True while an application holds the virtual port open.
        /// </summary>
        public bool IsJALBEBEXComPortUsded(HostComPortInfo portInfo)
        {
            return VirtualComDriver.IsPortOpen(portInfo.PortIndex);
        }

        /// <summary>
        /// Installs a virtual port with portInfo's COM number and mapping; refused when that number
        /// is taken.
        /// </summary>
        public bool AddJALBEBEXComPort(HostComPortInfo portInfo, bool rebootRequired)
        {
            if (!IsComPortFree(portInfo.PortIndex))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, portInfo.PortName + " is already in use.", ToString());
                return false;
            }
            bool result = VirtualComDriver.AddPort(ToVcomPort(portInfo));
            if (!result)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Installing virtual port " + portInfo.PortName + " failed.", ToString());
            }
            return result;
        }

        /// <summary>
        /// Replaces the mapping and settings of the virtual port with portInfo's COM number.
        /// </summary>
        public bool UpdateJALBEBEXComPort(HostComPortInfo portInfo)
        {
            bool result = VirtualComDriver.UpdatePort(ToVcomPort(portInfo));
            if (!result)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Updating virtual port " + portInfo.PortName + " failed.", ToString());
            }
            return result;
        }

        public bool RemoveJALBEBEXComPort(int index)
        {
            bool result = VirtualComDriver.RemovePort((uint)index);
            if (!result)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Removing virtual port COM" + index + " failed.", ToString());
            }
            return result;
        }

        /// <summary>
        /// Drops the port list read at construction.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    m_Ports.Clear();
                }
            }
            m_Disposed = true;
        }

        #region Private Methods
        /// <summary>
        /// The COM numbers taken by system and virtual ports now.
        /// </summary>
        private Hashtable GetUsedIndexes()
        {
            Hashtable used = new Hashtable();
            List<VcomPort> virtualPorts = ReadVirtualPorts();
            foreach (string name in ReadSystemPortNames(virtualPorts))
            {
                used[GetIndexFromName(name)] = name;
            }
            foreach (VcomPort port in virtualPorts)
            {
                used[port.Index] = port.ComName;
            }
            return used;
        }

        private List<VcomPort> ReadVirtualPorts()
        {
            try
            {
                return VirtualComDriver.GetPorts();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return new List<VcomPort>();
            }
        }

        /// <summary>
        /// The system's serial port names, without the driver's virtual ports, which Windows lists
        /// among them.
        /// </summary>
        private ArrayList ReadSystemPortNames(List<VcomPort> virtualPorts)
        {
            ArrayList names = new ArrayList();
            string[] portNames;
            try
            {
                portNames = SerialPort.GetPortNames();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return names;
            }
            Array.Sort(portNames);
            foreach (string name in portNames)
            {
                bool isVirtual = false;
                foreach (VcomPort port in virtualPorts)
                {
                    if (String.Compare(port.ComName, name, true) == 0)
                    {
                        isVirtual = true;
                        break;
                    }
                }
                if (!isVirtual && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// COM12 gives 12. Names without a COM number (such as /dev/ttyS0) give 0, which takes no
        /// COM number.
        /// </summary>
        private static uint GetIndexFromName(string name)
        {
            uint index;
            if (name.StartsWith("COM", StringComparison.OrdinalIgnoreCase)
                && uint.TryParse(name.Substring(3), out index))
            {
                return index;
            }
            return 0;
        }

        private static HostComPortInfo ToHostComPortInfo(VcomPort port)
        {
            HostComPortInfo info = new HostComPortInfo(port.ComName, port.Index);
            info.IsEDGVComPort = true;
            info.ValidExtention1 = port.HasExtension;
            info.Model = port.Model;
            info.Mac1 = ParseMac(port.Mac1);
            info.Mac2 = ParseMac(port.Mac2);
            info.Addr1 = port.Addr1;
            info.Addr2 = port.Addr2;
            info.Port = port.Port;
            info.Mode = port.Mode;
            info.AutoConnect = port.AutoConnect;
            info.TcpRecvTimeout = port.TcpRecvTimeout;
            info.ConnDelay = port.ConnDelay;
            info.ConnTimeout = port.ConnTimeout;
            info.InitDelay = port.InitDelay;
            info.CloseDelay = port.CloseDelay;
            info.BaudRate = port.BaudRate;
            info.Parity = port.Parity;
            info.DataBits = port.DataBits;
            info.StopBits = port.StopBits;
            info.FlowControl = port.FlowControl;
            info.IgnorePurge = port.IgnorePurge;
            return info;
        }

        private static VcomPort ToVcomPort(HostComPortInfo info)
        {
            VcomPort port = new VcomPort();
            port.Index = info.PortIndex;
            port.ComName = info.PortName;
            port.Model = info.Model;
            port.Mac1 = info.Mac1 == null ? String.Empty : info.Mac1.ToString();
            port.Mac2 = info.Mac2 == null ? String.Empty : info.Mac2.ToString();
            port.Addr1 = info.Addr1;
            port.Addr2 = info.Addr2;
            port.Port = info.Port;
            port.Mode = info.Mode;
            port.AutoConnect = info.AutoConnect;
            port.HasExtension = true;
            port.TcpRecvTimeout = info.TcpRecvTimeout;
            port.ConnDelay = info.ConnDelay;
            port.ConnTimeout = info.ConnTimeout;
            port.InitDelay = info.InitDelay;
            port.CloseDelay = info.CloseDelay;
            port.BaudRate = info.BaudRate;
            port.Parity = info.Parity;
            port.DataBits = info.DataBits;
            port.StopBits = info.StopBits;
            port.FlowControl = info.FlowControl;
            port.IgnorePurge = info.IgnorePurge;
            return port;
        }

        private static MACAddress ParseMac(string text)
        {
            MACAddress mac;
            if (String.IsNullOrEmpty(text) || !MACAddress.TryParse(text, out mac))
            {
                return new MACAddress();
            }
            return mac;
        }
        #endregion
    }
}
