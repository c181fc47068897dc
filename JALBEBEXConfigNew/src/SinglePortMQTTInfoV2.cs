/*
 * Holds one MQTT settings block: broker and TLS switches, a 16-byte username and password, an IPv4
 * server address, a port and a 20-byte CA name, all kept in the fixed-size fields the block is
 * serialized from. Properties convert these raw fields to and from bools or strings, and each
 * setter raises the inherited m_IsDirty flag. GetUpdateDataBlob writes the fields in a fixed
 * order. ParseDataBlob reads the header from the raw packet, then reads the same fields in the
 * same order, so the two methods must change together.
 */
using System;
using System.Text;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Single Port MQTT configuration data block. 
    /// </summary>
    public class SinglePortMQTTInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Flags are held as 32-bit words set to 1 or 0; any nonzero value read back counts as
        /// enabled.
        /// </summary>
        private uint m_EnServer;    // Enable Broker
        private uint m_EnTLS;   // Enable TLS
        /// <summary>
        /// NUL-padded buffers whose lengths match those used in the constructor and setters.
        /// </summary>
        private byte[] m_Username;
        private byte[] m_Password;
        /// <summary>
        /// Packed so that BitConverter gives back the four address octets in their original order.
        /// </summary>
        private uint m_IPAddress;
        private ushort m_Port;
        private byte[] m_CAName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SinglePortMQTTInfoV2() : base()
        {
            m_Username = new System.Byte[16];
            m_Password = new System.Byte[16];
            m_CAName = new System.Byte[20];
        }

        public Boolean EnableServer
        {
            get { return m_EnServer == 0 ? false : true; }

            set
            {
                if (value == true) m_EnServer = 1;
                else m_EnServer = 0;
                m_IsDirty = true;
            }
        }

        public Boolean EnableTLS
        {
            get { return m_EnTLS == 0 ? false : true; }

            set
            {
                if (value == true) m_EnTLS = 1;
                else m_EnTLS = 0;
                m_IsDirty = true;
            }
        }

        public String Username
        {
            get { return System.Text.Encoding.Default.GetString(m_Username).TrimEnd('\0'); }

            set
            {
                // Clearing first zeroes bytes left over from a longer earlier value. Input is cut
                // at 16 characters, so "admin" fills 5 bytes and leaves 11 zeros, which the getter
                // trims back to "admin".
                Array.Clear(m_Username, 0, 16);
                System.Text.Encoding.ASCII.GetBytes(value, 0, Math.Min(value.Length, m_Username.Length), m_Username, 0);
                m_IsDirty = true;
            }
        }

        public String Password
        {
            get { return System.Text.Encoding.Default.GetString(m_Password).TrimEnd('\0'); }

            set
            {
                Array.Clear(m_Password, 0, 16);
                System.Text.Encoding.ASCII.GetBytes(value, 0, Math.Min(value.Length, m_Password.Length), m_Password, 0);
                m_IsDirty = true;
            }
        }

        public String Server
        {
            get { return new System.Net.IPAddress(BitConverter.GetBytes(m_IPAddress)).ToString(); }

            set
            {
                m_IPAddress = (uint)BitConverter.ToInt32(System.Net.IPAddress.Parse(value).GetAddressBytes(), 0);
                m_IsDirty = true;
            }
        }

        public String Port
        {
            get { return Convert.ToString(m_Port).TrimEnd('\0'); }

            set
            {
                // Non-numeric text throws FormatException and values above 65535 throw
                // OverflowException; in both cases the previous port is kept.
                m_Port = Convert.ToUInt16(value);
                m_IsDirty = true;
            }
        }

        public String CAName
        {
            get { return System.Text.Encoding.Default.GetString(m_CAName).TrimEnd('\0'); }

            set
            {
                Array.Clear(m_CAName, 0, 20);
                System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, m_CAName, 0);
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Get data blob for updating configuration
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="index">port amount</param>
        /// <param name="offset">data packet length</param>
        /// <returns>index of next port</returns>
        public UInt16 GetUpdateDataBlob(SelbeVex.SelfMarshalledStruct dataStruct, UInt16 index, UInt16 offset)
        {
            // The flags and port go through hton, while the address and the byte buffers are
            // written as they are; ParseDataBlob must read in this same order.
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_EnServer));
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_EnTLS));
            dataStruct.Serialize(m_Username);
            dataStruct.Serialize(m_Password);
            dataStruct.Serialize(m_IPAddress);
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_Port));
            dataStruct.Serialize(m_CAName);

            // Convert throws if the marshaller position exceeds 65535.
            return Convert.ToUInt16(dataStruct.Current);
        }

        /// <summary>
        /// Specific implement to parse port data packet.
        /// A port data packet could include only one port data, or multiple port data in sequence, dependent on cmd type
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="index">port index, start from 0</param>
        /// <param name="rawData">data packet</param>
        /// <returns>index of next port</returns>
        public Int32 ParseDataBlob(Int32 index, SelbeVex.SelfMarshalledStruct dataStruct, Byte[] rawData)
        {
            /* parse packet header */
            ParseDataBlob(rawData, 0);

            /* parse packet body */
            m_EnServer = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnServer));
            // Reads start wherever the marshaller stands after the header, mirroring the write
            // order and byte-order handling.
            m_EnTLS = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnTLS));
            m_Username = dataStruct.Deserilize(m_Username);
            m_Password = dataStruct.Deserilize(m_Password);
            m_IPAddress = dataStruct.Deserilize(m_IPAddress);
            m_Port = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Port));
            m_CAName = dataStruct.Deserilize(m_CAName);

            /* return offset of next port */
            return dataStruct.Current;
        }
    }
}
