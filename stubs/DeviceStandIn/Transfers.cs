/*
 * Stand-in for the network devices (hardware these machines lack): the device's side of the three
 * transfers that go beside the configuration messages.
 * - Firmware (0x1080 announces it): the boot loader takes a TCP stream on port 5058 that starts with
 *   the image magic 0x27051956 instead of the message magic: a 32-byte header (magic, u16 major,
 *   u16 minor, u32 kernel start, kernel length, romfs start, romfs length, image length, checksum =
 *   byte sum of the image, all big-endian) and the image; it answers one u32, 0 when the checksum
 *   holds. The device then runs the new version, and its flash holds the image.
 * - CA file (0x10A0: server number, file type, 20-byte file name): the file comes the same way and
 *   is kept under its name.
 * - Image dump (0x1002: host address, u32 port): the device connects back and sends the image magic,
 *   the u32 length and its flash image, which is laid out as a firmware file for its type (payload
 *   and the 48-byte trailer), so that a dump can be uploaded again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    partial class Device
    {
        public const uint ImageMagic = 0x27051956;

        /// <summary>What the next image stream is for: null (none announced), "firmware" or the CA file name.</summary>
        string m_Expected;
        byte[] m_Flash;
        readonly Dictionary<string, byte[]> m_CaFiles = new Dictionary<string, byte[]>();

        /// <summary>Answers the announcements 0x1002, 0x1080 and 0x10A0.</summary>
        byte[] Transfer(ushort cmd, byte[] p)
        {
            Reader r = new Reader(p);
            if (cmd == 0x1080)
            {
                m_Expected = "firmware";
                Note("FIRMWARE UPDATE announced, image server " + r.Ip() + "; waiting for the image on TCP " + NewPort);
            }
            else if (cmd == 0x10A0)
            {
                int server = r.U8(), fileType = r.U8();
                m_Expected = Encoding.ASCII.GetString(r.Bytes(20)).TrimEnd('\0');
                Note(string.Format("CA UPDATE announced: server {0}, file type {1}, file {2}; waiting for the file on TCP {3}", server, fileType, m_Expected, NewPort));
            }
            else
            {
                IPEndPoint host = new IPEndPoint(r.Ip(), r.I32());
                byte[] image = m_Flash ?? FirmwareFile(DefaultPayload(), FwMajor, FwMinor, 0, 0);
                Note("IMAGE DUMP: sending " + image.Length + " byte(s) to " + host);
                Background(() => SendImage(host, image));
            }
            return Result(0);
        }

        void SendImage(IPEndPoint host, byte[] image)
        {
            try
            {
                using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    s.Bind(new IPEndPoint(Address, 0));
                    s.Connect(host);
                    s.Send(new Writer().U32(ImageMagic).U32((uint)image.Length).Bytes(image).ToArray());
                    s.Shutdown(SocketShutdown.Send);
                }
                Note("IMAGE DUMP: " + image.Length + " byte(s) sent");
            }
            catch (SocketException ex)
            {
                Note("IMAGE DUMP: " + ex.Message);
            }
        }

        /// <summary>
        /// Takes an image stream when first4 holds the image magic (false otherwise, the stream is
        /// then a configuration message): checks length and checksum and stores the image.
        /// </summary>
        bool ReceiveImage(Socket c, byte[] first4)
        {
            if (new Reader(first4).U32() != ImageMagic)
                return false;
            byte[] head = new byte[28];
            if (!ReadFull(c, head, 0, head.Length))
                return true;
            Reader r = new Reader(head);
            ushort major = r.U16(), minor = r.U16();
            uint kernelStart = r.U32(), kernelLength = r.U32(), romfsStart = r.U32(), romfsLength = r.U32();
            uint length = r.U32(), checksum = r.U32();
            byte[] image = new byte[length];
            if (!ReadFull(c, image, 0, image.Length))
            {
                Note("IMAGE: broken off before " + length + " byte(s)");
                return true;
            }
            uint sum = 0;
            foreach (byte b in image)
                sum += b;
            uint result;
            lock (this)
            {
                string expected = m_Expected;
                m_Expected = null;
                result = expected == null || sum != checksum ? 1u : 0u;
                Note(string.Format("IMAGE received: {0} byte(s), checksum 0x{1:X8} (header 0x{2:X8}), version {3}.{4:D2}, kernel {5:X}+{6}, romfs {7:X}+{8}: {9}",
                    length, sum, checksum, major, minor, kernelStart, kernelLength, romfsStart, romfsLength,
                    expected == null ? "not announced, refused" : result != 0 ? "checksum wrong, refused" : expected == "firmware" ? "firmware written" : "CA file " + expected + " stored"));
                if (result == 0 && expected == "firmware")
                {
                    m_Flash = FirmwareFile(image, major, minor, kernelStart, kernelLength, romfsStart, romfsLength);
                    FwMajor = major;
                    FwMinor = minor;
                }
                else if (result == 0)
                    m_CaFiles[expected] = image;
            }
            c.Send(Result(result));
            return true;
        }

        /// <summary>A flash payload of 4 KiB, different for each device.</summary>
        byte[] DefaultPayload()
        {
            byte[] payload = new byte[4096];
            for (int i = 0; i < payload.Length; i++)
                payload[i] = (byte)(Mac[i % 6] + i / 6);
            return payload;
        }

        /// <summary>Payload and the 48-byte trailer; without a layout the payload is half kernel (at 0), half romfs.</summary>
        byte[] FirmwareFile(byte[] payload, ushort major, ushort minor, uint kernelStart, uint kernelLength, uint romfsStart = 0, uint romfsLength = 0)
        {
            if (kernelLength + romfsLength == 0)
            {
                kernelLength = (uint)payload.Length / 2;
                romfsStart = 0x100000;
                romfsLength = (uint)payload.Length - kernelLength;
            }
            uint sum = 0;
            foreach (byte b in payload)
                sum += b;
            Writer w = new Writer().Bytes(payload);
            foreach (uint v in new uint[] { kernelStart, romfsStart, kernelLength, romfsLength })
                w.U32(ImageMagic).U32(v);
            w.U32(ImageMagic).U16(major).U16(minor).Bytes(Encoding.ASCII.GetBytes(Type.ToString("X4"))).U32(sum);
            return w.ToArray();
        }
    }
}
