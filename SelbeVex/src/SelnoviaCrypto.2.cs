using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SelbeVex
{
	public class SelnoviaCrypto
	{
		public const uint USERSESSIONLENGTH	= 32;

		// Ref Advantech_Scture_HTTP_20161026.pdf
		public static byte[] GetHashStringFromPassword (
			byte[] userSession, 
			string password, 
			bool encrypt
			)
		{
			// Prepare DES Key
			uint uPos = (uint) (userSession[0] & 0x0f);
			uint user_sess_1 = (uint)(userSession[(uint) uPos + 1] << 24 | 
				userSession[(uint) uPos + 2] << 16 | 
				userSession[(uint) uPos + 3] << 8  | 
				userSession[(uint) uPos + 4]);

			// Prepare DES IV
			uPos = (uint) (userSession[20] & 0x0f);
			uint user_sess_2 = (uint)(userSession[(uint) uPos + 9]  << 24 | 
				userSession[(uint) uPos + 10] << 16 |
				userSession[(uint) uPos + 11] << 8  | 
				userSession[(uint) uPos + 12]);

			byte[] bKey = new byte[8];
			bKey[0] = (byte)((user_sess_1 >> 24) & 0xff);
			bKey[1] = (byte)((user_sess_1 >> 16) & 0xff);
			bKey[2] = (byte)((user_sess_1 >> 8) & 0xff);
			bKey[3] = (byte)((user_sess_1 ) & 0xff);
			bKey[4] = (byte)((user_sess_2 >> 24) & 0xff);
			bKey[5] = (byte)((user_sess_2 >> 16) & 0xff);
			bKey[6] = (byte)((user_sess_2 >> 8) & 0xff);
			bKey[7] = (byte)((user_sess_2 ) & 0xff);

			// Convert password to code
			uint [] passwd = new uint [10];
			for (int i = 0; i < password.Length*8; i += 8)
				passwd [i>>5] |= (uint) password[i/8] << (i%32);

			// reversed bytes order : ref CFG_CRYPTO::Authenticate() of ipxconfig.cpp 
			for (int i = 0; i < 10; i++)
				passwd [i] = SelnoviaNetUtil.hton (passwd[i]);

			uint nos = (uint) (password.Length / 4);
			if (password.Length % 4 != 0)
				nos++;

			uint key = 0x13579BDF;
			byte[] result = new byte[32];
			for (int i = 0; i < nos; i++)
			{
				AdvantechHashFunc (key, passwd [i], result);
				key = BitConverter.ToUInt32 (result, 4);
			}

			// Swap to Big-Edian and keep right-half
			Array.Reverse (result, 0, 4);
			Array.Reverse (result, 4, 4);

			// Prepare DES Input, Using 64-bits
			byte[] cmprTextDESInput = new byte[8];
			Array.Copy (result, cmprTextDESInput, 8);

			// Prepare User Session
			passwd = new uint [10];
			for (int i = 0; i < 8; i++)
			{
				passwd [i] = BitConverter.ToUInt32 (result, i*4);
			}

			// reversed bytes order : ref CFG_CRYPTO::Authenticate() of ipxconfig.cpp
			for (int i = 0; i < 10; i++)
				passwd [i] = SelnoviaNetUtil.hton (passwd [i]);

			key = user_sess_1;
			for (int i = 0; i < 2; i++)
			{
				AdvantechHashFunc (key, passwd [i], result);
				key = BitConverter.ToUInt32 (result, 4);				
			}

			// Swapping
			Array.Reverse (result, 0, 4);
			Array.Reverse (result, 4, 4);

			// skip DES encrypt
			if (encrypt == false)
				return result;

			DES des = new DESCryptoServiceProvider ();
			// Using 64-bits
			des.Key = bKey; // Key = (Session1)
			des.IV = new byte [8]; // All 0

			// DES Encrypt
			MemoryStream ms = new MemoryStream ();
			CryptoStream cs = new CryptoStream (ms, des.CreateEncryptor (), CryptoStreamMode.Write);

			// Using 64-bits
			cs.Write (cmprTextDESInput, 0, cmprTextDESInput.Length);
			ms.Seek (0, System.IO.SeekOrigin.Begin);
			ms.Read (cmprTextDESInput, 0, cmprTextDESInput.Length);
			cs.Close ();

			// Write 64-bits result to be hashed #2, and result left half
			return cmprTextDESInput;
		}

		public static uint AdvantechHashFunc (uint key, uint pwd, byte[] buffer)
		{
			uint a = key & pwd;
			uint b = key | pwd;
			uint c = ~key;
			uint d = key ^ pwd;

			a = AdvantechHashFucn_Proc1 (a, b, c, d, pwd, 7, key);
			d = AdvantechHashFucn_Proc1 (key, a, b, c, pwd, 12, d);
			c = AdvantechHashFucn_Proc1 (d, key, a, b, pwd, 17, c);
			b = AdvantechHashFucn_Proc1 (c, d, key, a, pwd, 22, b);

			a = AdvantechHashFucn_Proc2 (a, b, c, d, pwd, 7, key);
			d = AdvantechHashFucn_Proc2 (key, a, b, c, pwd, 12, d);
			c = AdvantechHashFucn_Proc2 (d, key, a, b, pwd, 17, c);
			b = AdvantechHashFucn_Proc2 (c, d, key, a, pwd, 22, b);

			a = AdvantechHashFucn_Proc3 (a, b, c, d, pwd, 7, key);
			d = AdvantechHashFucn_Proc3 (key, a, b, c, pwd, 12, d);
			c = AdvantechHashFucn_Proc3 (d, key, a, b, pwd, 17, c);
			b = AdvantechHashFucn_Proc3 (c, d, key, a, pwd, 22, b);

			a = AdvantechHashFucn_Proc4 (a, b, c, d, pwd, 7, key);
			d = AdvantechHashFucn_Proc4 (key, a, b, c, pwd, 12, d);
			Buffer.BlockCopy (BitConverter.GetBytes (a), 0, buffer, 0, 4);
			Buffer.BlockCopy (BitConverter.GetBytes (d), 0, buffer, 4, 4);
			return 0;
		}

		static private uint BitRotate (uint num, uint bias)
		{
			return ((num << (int) bias) | (num >> 32 - (int) bias));
		}
		
		static private uint SafeAdd (uint x, uint y)
		{
			uint lsw = (x & 0xffff) + (y & 0xffff);
			uint msw = (x >> 16) + (y >> 16) + (lsw >> 16);
			return ((msw << 16) | (lsw & 0xffff));
		}
		
		static private uint AdvantechHashFunc_CMN (uint q, uint a, uint b, uint x, uint s, uint t)
		{
			return SafeAdd (BitRotate (SafeAdd (SafeAdd (a, q), SafeAdd (x, t)), s), b);
		}
		
		static private uint AdvantechHashFucn_Proc1 (uint a, uint b, uint c, uint d, uint x, uint s, uint t)
		{
			return AdvantechHashFunc_CMN ((b & c | ~b & d), a, b, x, s, t);
		}
		
		static private uint AdvantechHashFucn_Proc2 (uint a, uint b, uint c, uint d, uint x, uint s, uint t)
		{
			return AdvantechHashFunc_CMN ((b & d | c & ~d), a, b, x, s, t);
		}
		
		static private uint AdvantechHashFucn_Proc3 (uint a, uint b, uint c, uint d, uint x, uint s, uint t)
		{
			return AdvantechHashFunc_CMN (b ^ c ^ d, a, b, x, s, t);
		}
		
		static private uint AdvantechHashFucn_Proc4 (uint a, uint b, uint c, uint d, uint x, uint s, uint t)
		{
			return AdvantechHashFunc_CMN (c ^ (b | ~d), a, b, x, s, t);
		}		
	}
}
