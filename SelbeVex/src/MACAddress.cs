/*
 * Holds a six-byte hardware address and converts it to and from text. Parse splits separated hex
 * text into bytes for the byte-array constructor, TryParse wraps Parse and logs failures, and
 * ToString writes the bytes back as colon-separated hex. The constructor and the Address setter
 * both copy into the same internal buffer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelbeVex
{
    public class MACAddress
    {
        const Int32 MACLENGTH = 6; // Canonical format for MAC address fields is in network byte order with the high order byte of a multi-octet field transmitted first.
        /// <summary>
        /// Starts as all zeros, and the Address getter returns this same array, so writes through
        /// it change the instance.
        /// </summary>
        private Byte[] macAddr = new Byte[MACLENGTH];

        public MACAddress()
        {
        }

        public MACAddress(Byte[] mac)
        {
            Array.Copy(mac, 0, macAddr, 0, MACLENGTH);
        }


        public UInt32 NodeIdHigh
        {
            get
            {
                Byte[] nodeIdBuf = new Byte[4];
                // The first three bytes go into slots 1 to 3 and slot 0 stays zero; reversing then
                // lets BitConverter read them big-endian on a little-endian host, so 00:1A:2B
                // gives 0x001A2B.
                Array.Copy(this.Address, 0, nodeIdBuf, 1, 3);
                Array.Reverse(nodeIdBuf, 0, 4);
                return BitConverter.ToUInt32(nodeIdBuf, 0);
            }
        }

        public UInt32 NodeIdLow
        {
            get
            {
                Byte[] nodeIdBuf = new Byte[4];
                // Same as NodeIdHigh but for the last three bytes.
                Array.Copy(this.Address, 3, nodeIdBuf, 1, 3);
                Array.Reverse(nodeIdBuf, 0, 4);
                return BitConverter.ToUInt32(nodeIdBuf, 0);
            }
        }

        public Byte[] Address
        {
            get
            {
                return macAddr;
            }
            set
            {
                Array.Copy(value, 0, macAddr, 0, MACLENGTH);
            }
        }


        public static MACAddress Parse(string str)
        {
            Char[] macSeparator = { ',', '.', ':' };
            // Comma, dot and colon can be mixed, but dashes are not split, so "00-1A-2B-3C-4D-5E"
            // yields one part and fails.
            string[] mac = str.Split(macSeparator);

            if (mac.Length != 6)
                throw new FormatException("Invalid MAC Address Format");

            Byte[] macAddr = new Byte[6];
            for (Int32 ii = 0; ii < 6; ++ii)
                macAddr[ii] = Byte.Parse(mac[ii], System.Globalization.NumberStyles.HexNumber);

            return new MACAddress(macAddr);
        }

        public static bool TryParse(string str, out MACAddress mac)
        {
            try
            {
                mac = MACAddress.Parse(str);
                return true;
            }
            catch (Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Log, e.Message);
                // On failure the caller gets a default address, not null.
                mac = new MACAddress();
                return false;
            }
        }

        public override String ToString()
        {
            String macStr = String.Empty;
            // Each byte gives two uppercase hex digits plus a colon, e.g. "00:1A:2B:3C:4D:5E".
            foreach (Byte addr in macAddr)
                macStr += addr.ToString("X2") + ":";

           // Last character was separator -> Remove
            macStr = macStr.Remove(macStr.Length - 1, 1);
            return macStr;
        }

        /// <summary>
        /// Tests equality, not ordering: true only when all six bytes match.
        /// </summary>
        public bool CompareTo(MACAddress mac)
        {
            if (mac == null)
                return false;

            for (int ii = 0; ii < MACLENGTH; ii++)
            {
                if (this.Address[ii] != mac.Address[ii])
                    return false;
            }
            return true;
        }

    }
}
