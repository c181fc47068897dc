using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SelbeVex
{
    /// <summary>
    /// SelnoviaCrypto class
    /// </summary>
    public class SelnoviaCrypto
    {
        /// <summary>
        /// User session length
        /// </summary>
        public const uint USERSESSIONLENGTH = 32;

        /// <summary>
        /// Get password hash string
        /// </summary>
        /// <param name="userSession">user session</param>
        /// <param name="password">password string</param>
        /// <param name="encrypt">need encryption or not</param>
        /// <returns>password hash string</returns>
        public static byte[] GetHashStringFromPassword(byte[] userSession, string password, bool encrypt)
        {
            uint offset = (uint)(userSession[0] & 0x0F);
            uint tmp = unchecked(((uint)(userSession[offset + 1] << 24) | (uint)(userSession[offset + 2] << 16) | (uint)(userSession[offset + 3] << 8) | (uint)(userSession[offset + 4])));
            offset = (uint)(userSession[20] & 0x0F);
            uint tmp2 = unchecked(((uint)(userSession[offset + 9] << 24) | (uint)(userSession[offset + 10] << 16) | (uint)(userSession[offset + 11] << 8) | (uint)(userSession[offset + 12])));
            byte[] key = new byte[8] {
			unchecked((byte)((tmp >> 24) & 0xFF)),
			unchecked((byte)((tmp >> 16) & 0xFF)),
			unchecked((byte)((tmp >> 8) & 0xFF)),
			unchecked((byte)(tmp & 0xFF)),
			unchecked((byte)((tmp2 >> 24) & 0xFF)),
			unchecked((byte)((tmp2 >> 16) & 0xFF)),
			unchecked((byte)((tmp2 >> 8) & 0xFF)),
			unchecked((byte)(tmp2 & 0xFF))
        };

            uint[] Input = new uint[10];

            for (int numOfBit = 0; numOfBit < password.Length * 8; numOfBit += 8)
            {
                Input[(numOfBit >> 5)] |= (((uint)password[numOfBit / 8]) << (numOfBit % 32));
            }

            for (int i = 0; i < 10; i++)
            {
                Input[i] = SelnoviaNetUtil.hton(Input[i]);
            }

            int length = password.Length / 4;

            if (password.Length % 4 != 0)
            {
                length++;
            }

            uint v = 324508639;
            byte[] target = new byte[32];

            for (int i = 0; i < length; i++)
            {
                AdvantechHashFunc(v, Input[i], target);
                v = BitConverter.ToUInt32(target, 4);
            }

            Array.Reverse(target, 0, 4);
            Array.Reverse(target, 4, 4);
            byte[] tmpTarget = new byte[8];
            Array.Copy(target, tmpTarget, 8);

            Input = new uint[10];

            for (int i = 0; i < 8; i++)
            {
                Input[i] = BitConverter.ToUInt32(target, i * 4);
            }

            for (int i = 0; i < 10; i++)
            {
                Input[i] = SelnoviaNetUtil.hton(Input[i]);
            }

            v = tmp;

            for (int i = 0; i < 2; i++)
            {
                AdvantechHashFunc(v, Input[i], target);
                v = BitConverter.ToUInt32(target, 4);
            }

            Array.Reverse(target, 0, 4);
            Array.Reverse(target, 4, 4);

            if (!encrypt)
            {
                return target;
            }

            DES des = new DESCryptoServiceProvider();
            des.Key = key;
            des.IV = new byte[8];

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(tmpTarget, 0, 8);
            ms.Seek(0, SeekOrigin.Begin);
            ms.Read(tmpTarget, 0, 8);
            cs.Close();

            return tmpTarget;
        }

        /// <summary>
        /// AdvantechHashFunc method
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="pwd">pwd</param>
        /// <param name="buffer">buffer of bytes</param>
        /// <returns>uint value</returns>
        public static uint AdvantechHashFunc(uint key, uint pwd, byte[] buffer)
        {
            uint v0 = key & pwd;
            uint v1 = key | pwd;
            uint v2 = ~key;
            uint v3 = key ^ pwd;

            // Proc1
            var cmn0 = AdvantechHashFucn_Proc1(v0, v1, v2, v3, pwd, 7, key);
            var cmn3 = AdvantechHashFucn_Proc1(key, cmn0, v1, v2, pwd, 12, v3);
            var cmn2 = AdvantechHashFucn_Proc1(cmn3, key, cmn0, v1, pwd, 17, v2);
            var cmn1 = AdvantechHashFucn_Proc1(cmn2, cmn3, key, cmn0, pwd, 22, v1);

            // Proc2
            cmn0 = AdvantechHashFucn_Proc2(cmn0, cmn1, cmn2, cmn3, pwd, 7, key);
            cmn3 = AdvantechHashFucn_Proc2(key, cmn0, cmn1, cmn2, pwd, 12, cmn3);
            cmn2 = AdvantechHashFucn_Proc2(cmn3, key, cmn0, cmn1, pwd, 17, cmn2);
            cmn1 = AdvantechHashFucn_Proc2(cmn2, cmn3, key, cmn0, pwd, 22, cmn1);

            // Proc3
            cmn0 = AdvantechHashFucn_Proc3(cmn0, cmn1, cmn2, cmn3, pwd, 7, key);
            cmn3 = AdvantechHashFucn_Proc3(key, cmn0, cmn1, cmn2, pwd, 12, cmn3);
            cmn2 = AdvantechHashFucn_Proc3(cmn3, key, cmn0, cmn1, pwd, 17, cmn2);
            cmn1 = AdvantechHashFucn_Proc3(cmn2, cmn3, key, cmn0, pwd, 22, cmn1);

            // Proc4
            cmn0 = AdvantechHashFucn_Proc4(cmn0, cmn1, cmn2, cmn3, pwd, 7, key);
            cmn3 = AdvantechHashFucn_Proc4(key, cmn0, cmn1, cmn2, pwd, 12, cmn3);
            Buffer.BlockCopy(BitConverter.GetBytes(cmn0), 0, buffer, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(cmn3), 0, buffer, 4, 4);

            return 0;
        }

        private static uint BitRotate(uint num, uint bias)
        {
            return (num << (int)bias) | (num >> (32 - (int)bias));
        }

        private static uint SafeAdd(uint x, uint y)
        {
            uint lsw = unchecked((x & 0xFFFF) + (y & 0xFFFF));
            return unchecked(((x >> 16) + (y >> 16) + (lsw >> 16)) << 16 | lsw & 0xFFFF);
        }

        private static uint AdvantechHashFunc_CMN(uint q, uint a, uint b, uint x, uint s, uint t)
        {
            return (SafeAdd(BitRotate(SafeAdd(SafeAdd(a, q), SafeAdd(x, t)), s), b));
        }

        private static uint AdvantechHashFucn_Proc1(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
        {
            return AdvantechHashFunc_CMN((((b) & (c)) | ((~b) & (d))), a, b, x, s, t);
        }

        private static uint AdvantechHashFucn_Proc2(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
        {
            return AdvantechHashFunc_CMN((((b) & (d)) | ((c) & (~d))), a, b, x, s, t);
        }

        private static uint AdvantechHashFucn_Proc3(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
        {
            return AdvantechHashFunc_CMN(((b) ^ (c) ^ (d)), a, b, x, s, t);
        }

        private static uint AdvantechHashFucn_Proc4(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
        {
            return AdvantechHashFunc_CMN(((c) ^ ((b) | ~(d))), a, b, x, s, t);
        }
    }
}
