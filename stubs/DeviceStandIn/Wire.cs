/*
 * Stand-in for the network devices (hardware these machines lack): byte helpers of the device side.
 * Every multi-byte field of the configuration protocol is big-endian; strings are plain ASCII.
 * Also the device's half of the password exchange: a lock carries the DES-encrypted first-stage hash
 * of the password (key taken from the session), an unlock the second-stage hash reseeded from the
 * session, which the device recomputes from the hash it was locked with.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace DeviceStandIn
{
    /// <summary>Writes big-endian fields.</summary>
    class Writer
    {
        MemoryStream m_Stream = new MemoryStream();

        public int Pos { get { return (int)m_Stream.Position; } }
        public Writer U8(int v) { m_Stream.WriteByte((byte)v); return this; }
        public Writer U16(int v) { U8(v >> 8); return U8(v); }
        public Writer U32(uint v) { U16((int)(v >> 16)); return U16((int)v); }
        public Writer Bytes(byte[] b) { m_Stream.Write(b, 0, b.Length); return this; }
        public Writer Ip(IPAddress a) { return Bytes(a.GetAddressBytes()); }
        /// <summary>The string's bytes, zero-padded (or cut) to size bytes.</summary>
        public Writer Str(string s, int size)
        {
            byte[] b = new byte[size];
            byte[] t = Encoding.ASCII.GetBytes(s);
            Array.Copy(t, b, Math.Min(t.Length, size));
            return Bytes(b);
        }
        public void PutU16(int pos, int v)
        {
            long keep = m_Stream.Position;
            m_Stream.Position = pos;
            U16(v);
            m_Stream.Position = keep;
        }
        public byte[] ToArray() { return m_Stream.ToArray(); }
    }

    /// <summary>Reads big-endian fields; reading past the end throws IndexOutOfRangeException.</summary>
    class Reader
    {
        byte[] m_Data;
        public int Pos;

        public Reader(byte[] data) { m_Data = data; }
        public int Left { get { return m_Data.Length - Pos; } }
        public byte U8() { return m_Data[Pos++]; }
        public ushort U16() { return (ushort)((U8() << 8) | U8()); }
        public uint U32() { return ((uint)U16() << 16) | U16(); }
        public int I32() { return (int)U32(); }
        public byte[] Bytes(int n)
        {
            if (n < 0 || n > Left) throw new IndexOutOfRangeException("field runs past the payload");
            byte[] b = new byte[n];
            Array.Copy(m_Data, Pos, b, 0, n);
            Pos += n;
            return b;
        }
        public IPAddress Ip() { return new IPAddress(Bytes(4)); }
        public string Str(int n) { return Encoding.ASCII.GetString(Bytes(n)).TrimEnd('\0'); }
    }

    static class Password
    {
        /// <summary>DES key that both sides derive from the session.</summary>
        static byte[] Key(byte[] session)
        {
            int a = (session[0] & 0x0F) + 1, b = (session[20] & 0x0F) + 9;
            return new byte[] { session[a], session[a + 1], session[a + 2], session[a + 3],
                                session[b], session[b + 1], session[b + 2], session[b + 3] };
        }

        /// <summary>Recovers the first-stage hash from the 8 bytes of a lock request.</summary>
        public static byte[] FromLock(byte[] session, byte[] cipher)
        {
            DES des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.None;
            des.Key = Key(session);
            des.IV = new byte[8];
            return des.CreateDecryptor().TransformFinalBlock(cipher, 0, 8);
        }

        /// <summary>The 8 meaningful bytes of an unlock request for the given first-stage hash.</summary>
        public static byte[] ForUnlock(byte[] session, byte[] first)
        {
            int a = (session[0] & 0x0F) + 1;
            uint v = (uint)(session[a] << 24 | session[a + 1] << 16 | session[a + 2] << 8 | session[a + 3]);
            byte[] target = new byte[8];
            for (int i = 0; i < 2; i++)
            {
                uint input = (uint)(first[i * 4] << 24 | first[i * 4 + 1] << 16 | first[i * 4 + 2] << 8 | first[i * 4 + 3]);
                Round(v, input, target);
                v = BitConverter.ToUInt32(target, 4);
            }
            Array.Reverse(target, 0, 4);
            Array.Reverse(target, 4, 4);
            return target;
        }

        static uint Rot(uint n, int s) { return (n << s) | (n >> (32 - s)); }
        static uint Cmn(uint q, uint a, uint b, uint x, int s, uint t) { return unchecked(Rot(a + q + x + t, s) + b); }
        static uint F1(uint a, uint b, uint c, uint d, uint x, int s, uint t) { return Cmn((b & c) | (~b & d), a, b, x, s, t); }
        static uint F2(uint a, uint b, uint c, uint d, uint x, int s, uint t) { return Cmn((b & d) | (c & ~d), a, b, x, s, t); }
        static uint F3(uint a, uint b, uint c, uint d, uint x, int s, uint t) { return Cmn(b ^ c ^ d, a, b, x, s, t); }
        static uint F4(uint a, uint b, uint c, uint d, uint x, int s, uint t) { return Cmn(c ^ (b | ~d), a, b, x, s, t); }

        /// <summary>One round of the protocol's password hash; writes two words into buffer.</summary>
        static void Round(uint key, uint pwd, byte[] buffer)
        {
            uint v1 = key | pwd, v2 = ~key, v3 = key ^ pwd;
            uint c0 = F1(key & pwd, v1, v2, v3, pwd, 7, key);
            uint c3 = F1(key, c0, v1, v2, pwd, 12, v3);
            uint c2 = F1(c3, key, c0, v1, pwd, 17, v2);
            uint c1 = F1(c2, c3, key, c0, pwd, 22, v1);
            c0 = F2(c0, c1, c2, c3, pwd, 7, key);
            c3 = F2(key, c0, c1, c2, pwd, 12, c3);
            c2 = F2(c3, key, c0, c1, pwd, 17, c2);
            c1 = F2(c2, c3, key, c0, pwd, 22, c1);
            c0 = F3(c0, c1, c2, c3, pwd, 7, key);
            c3 = F3(key, c0, c1, c2, pwd, 12, c3);
            c2 = F3(c3, key, c0, c1, pwd, 17, c2);
            c1 = F3(c2, c3, key, c0, pwd, 22, c1);
            c0 = F4(c0, c1, c2, c3, pwd, 7, key);
            c3 = F4(key, c0, c1, c2, pwd, 12, c3);
            Buffer.BlockCopy(BitConverter.GetBytes(c0), 0, buffer, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(c3), 0, buffer, 4, 4);
        }
    }
}
