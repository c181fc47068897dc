/*
 * A cursor over a byte buffer with which the configuration messages are built and parsed. The
 * cursor starts at a base offset; Seek and Current count from there. Numbers are written and read
 * in host byte order (callers turn them with SelnoviaNetUtil.hton/ntoh), strings as single-byte
 * ASCII without terminator, IP addresses as their 4 address bytes and MAC addresses as their 6
 * bytes. Every value moves the cursor past itself; going beyond the buffer throws
 * IndexOutOfRangeException, which the message classes catch.
 */
using System;
using System.Net;
using System.Text;

namespace SelbeVex
{
	public class SelfMarshalledStruct
	{
		#region Fields

		private byte[] m_Data;
		private int m_BaseOffset;
		private int m_Position;

		#endregion

		public SelfMarshalledStruct(byte[] data, int baseOffset)
		{
			m_Data = data;
			m_BaseOffset = baseOffset;
			m_Position = baseOffset;
		}

		#region Cursor

		/// <summary>
		/// Position of the cursor counted from the base offset, i.e. the bytes written or read so far.
		/// </summary>
		public int Current
		{
			get { return m_Position - m_BaseOffset; }
		}

		/// <summary>
		/// The whole underlying buffer.
		/// </summary>
		public byte[] Data
		{
			get { return m_Data; }
		}

		/// <summary>
		/// Back to the base offset.
		/// </summary>
		public void Seek()
		{
			m_Position = m_BaseOffset;
		}

		/// <summary>
		/// To pos bytes after the base offset.
		/// </summary>
		public void Seek(int pos)
		{
			m_Position = m_BaseOffset + pos;
		}

		/// <summary>
		/// Skips count bytes.
		/// </summary>
		public void Foward(int count)
		{
			m_Position += count;
		}

		private int Take(int count)
		{
			if (m_Position < 0 || count < 0 || m_Position + count > m_Data.Length) {
				throw new IndexOutOfRangeException("SelfMarshalledStruct: " + count + " bytes at " + m_Position + " exceed the buffer of " + m_Data.Length + " bytes.");
			}
			int pos = m_Position;
			m_Position += count;
			return pos;
		}

		private void Put(byte[] bytes)
		{
			int pos = Take(bytes.Length);
			Array.Copy(bytes, 0, m_Data, pos, bytes.Length);
		}

		private byte[] Get(int count)
		{
			int pos = Take(count);
			byte[] bytes = new byte[count];
			Array.Copy(m_Data, pos, bytes, 0, count);
			return bytes;
		}

		#endregion

		#region Serialize

		public void Serialize(byte value)
		{
			m_Data[Take(1)] = value;
		}

		public void Serialize(sbyte value)
		{
			m_Data[Take(1)] = (byte)value;
		}

		public void Serialize(short value)
		{
			Put(BitConverter.GetBytes(value));
		}

		public void Serialize(ushort value)
		{
			Put(BitConverter.GetBytes(value));
		}

		public void Serialize(int value)
		{
			Put(BitConverter.GetBytes(value));
		}

		public void Serialize(uint value)
		{
			Put(BitConverter.GetBytes(value));
		}

		public void Serialize(byte[] value)
		{
			Put(value);
		}

		public void Serialize(sbyte[] value)
		{
			int pos = Take(value.Length);
			for (int i = 0; i < value.Length; i++) {
				m_Data[pos + i] = (byte)value[i];
			}
		}

		/// <summary>
		/// Exactly count bytes of value from offset on; zeros where value is shorter.
		/// </summary>
		public void Serialize(byte[] value, int offset, int count)
		{
			int pos = Take(count);
			int available = (value == null) ? 0 : Math.Max(0, Math.Min(count, value.Length - offset));
			if (available > 0) {
				Array.Copy(value, offset, m_Data, pos, available);
			}
			Array.Clear(m_Data, pos + available, count - available);
		}

		public void Serialize(ushort[] value)
		{
			foreach (ushort v in value) {
				Serialize(v);
			}
		}

		public void Serialize(uint[] value)
		{
			foreach (uint v in value) {
				Serialize(v);
			}
		}

		/// <summary>
		/// The characters as single bytes, without length or terminator.
		/// </summary>
		public void Serialize(string value)
		{
			if (value == null) {
				return;
			}
			Put(Encoding.ASCII.GetBytes(value));
		}

		public void Serialize(IPAddress value)
		{
			Put((value != null) ? value.GetAddressBytes() : new byte[4]);
		}

		public void Serialize(MACAddress value)
		{
			Put((value != null) ? value.Address : new byte[6]);
		}

		/// <summary>
		/// Year (2 bytes), month, day, hour, minute and second (1 byte each).
		/// </summary>
		public void Serialize(DateTime value)
		{
			Serialize((ushort)value.Year);
			Serialize((byte)value.Month);
			Serialize((byte)value.Day);
			Serialize((byte)value.Hour);
			Serialize((byte)value.Minute);
			Serialize((byte)value.Second);
		}

		#endregion

		#region Deserilize

		public byte Deserilize(byte sample)
		{
			return m_Data[Take(1)];
		}

		public sbyte Deserilize(sbyte sample)
		{
			return (sbyte)m_Data[Take(1)];
		}

		public short Deserilize(short sample)
		{
			return BitConverter.ToInt16(m_Data, Take(2));
		}

		public ushort Deserilize(ushort sample)
		{
			return BitConverter.ToUInt16(m_Data, Take(2));
		}

		public int Deserilize(int sample)
		{
			return BitConverter.ToInt32(m_Data, Take(4));
		}

		public uint Deserilize(uint sample)
		{
			return BitConverter.ToUInt32(m_Data, Take(4));
		}

		/// <summary>
		/// As many bytes as sample holds.
		/// </summary>
		public byte[] Deserilize(byte[] sample)
		{
			return Get(sample.Length);
		}

		public sbyte[] Deserilize(sbyte[] sample)
		{
			byte[] bytes = Get(sample.Length);
			sbyte[] values = new sbyte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++) {
				values[i] = (sbyte)bytes[i];
			}
			return values;
		}

		public ushort[] Deserilize(ushort[] sample)
		{
			ushort[] values = new ushort[sample.Length];
			for (int i = 0; i < values.Length; i++) {
				values[i] = Deserilize(values[i]);
			}
			return values;
		}

		public uint[] Deserilize(uint[] sample)
		{
			uint[] values = new uint[sample.Length];
			for (int i = 0; i < values.Length; i++) {
				values[i] = Deserilize(values[i]);
			}
			return values;
		}

		/// <summary>
		/// A text field of length bytes; it ends at the first zero byte.
		/// </summary>
		public string Deserilize(string sample, int length)
		{
			byte[] bytes = Get(length);
			int end = Array.IndexOf(bytes, (byte)0);
			return Encoding.ASCII.GetString(bytes, 0, (end < 0) ? bytes.Length : end);
		}

		public IPAddress Deserilize(IPAddress sample)
		{
			return new IPAddress(Get(4));
		}

		public MACAddress Deserilize(MACAddress sample)
		{
			return new MACAddress(Get(6));
		}

		/// <summary>
		/// Read as Serialize(DateTime) writes it; a date that does not exist gives DateTime.MinValue.
		/// </summary>
		public DateTime Deserilize(DateTime sample)
		{
			ushort year = Deserilize((ushort)0);
			byte month = Deserilize((byte)0);
			byte day = Deserilize((byte)0);
			byte hour = Deserilize((byte)0);
			byte minute = Deserilize((byte)0);
			byte second = Deserilize((byte)0);
			try {
				return new DateTime(year, month, day, hour, minute, second);
			}
			catch (ArgumentOutOfRangeException) {
				return DateTime.MinValue;
			}
		}

		#endregion
	}
}
