/*
 * Stand-in for the Win32 serial port wrapper "ElteRa.W32Port" (kernel32 CreateFile, SetCommState,
 * SetCommTimeouts, EscapeCommFunction, GetCommModemStatus, ReadFile, WriteFile), which these
 * machines lack. It has only the members SimpleSerialTestFormW32 uses and hands each of them on to
 * System.IO.Ports.SerialPort, converting the Win32 (DCB) values of Parity and StopBits.
 */
using System;
using System.IO.Ports;

namespace ElteRa.W32Port
{
	/// <summary>
	/// DCB parity values.
	/// </summary>
	public enum Parity
	{
		None = 0,
		Odd = 1,
		Even = 2,
		Mark = 3,
		Space = 4
	}

	/// <summary>
	/// DCB stop bit values (ONESTOPBIT, ONE5STOPBITS, TWOSTOPBITS).
	/// </summary>
	public enum StopBits
	{
		One = 0,
		OnePointFive = 1,
		Two = 2
	}

	public enum Handshake
	{
		None = 0
	}

	public class Port
	{
		private SerialPort m_Port;
		private Parity m_Parity = Parity.None;
		private StopBits m_StopBits = StopBits.One;
		private Handshake m_Handshake = Handshake.None;

		public Port(string portName)
		{
			m_Port = new SerialPort(portName);
		}

		public int BaudRate
		{
			get { return m_Port.BaudRate; }
			set { m_Port.BaudRate = value; }
		}

		public int DataBits
		{
			get { return m_Port.DataBits; }
			set { m_Port.DataBits = value; }
		}

		public Parity Parity
		{
			get { return m_Parity; }
			set
			{
				switch (value)
				{
					case Parity.Odd: m_Port.Parity = System.IO.Ports.Parity.Odd; break;
					case Parity.Even: m_Port.Parity = System.IO.Ports.Parity.Even; break;
					case Parity.Mark: m_Port.Parity = System.IO.Ports.Parity.Mark; break;
					case Parity.Space: m_Port.Parity = System.IO.Ports.Parity.Space; break;
					default: m_Port.Parity = System.IO.Ports.Parity.None; break;
				}
				m_Parity = value;
			}
		}

		public StopBits StopBits
		{
			get { return m_StopBits; }
			set
			{
				switch (value)
				{
					case StopBits.OnePointFive: m_Port.StopBits = System.IO.Ports.StopBits.OnePointFive; break;
					case StopBits.Two: m_Port.StopBits = System.IO.Ports.StopBits.Two; break;
					default: m_Port.StopBits = System.IO.Ports.StopBits.One; break;
				}
				m_StopBits = value;
			}
		}

		public Handshake Handshake
		{
			get { return m_Handshake; }
			set
			{
				m_Port.Handshake = System.IO.Ports.Handshake.None;
				m_Handshake = value;
			}
		}

		public int ReadTimeout
		{
			get { return m_Port.ReadTimeout; }
			set { m_Port.ReadTimeout = value; }
		}

		public int WriteTimeout
		{
			get { return m_Port.WriteTimeout; }
			set { m_Port.WriteTimeout = value; }
		}

		public bool RtsEnable
		{
			get { return m_Port.RtsEnable; }
			set { m_Port.RtsEnable = value; }
		}

		public bool DtrEnable
		{
			get { return m_Port.DtrEnable; }
			set { m_Port.DtrEnable = value; }
		}

		public bool DiscardNull
		{
			get { return m_Port.DiscardNull; }
			set { m_Port.DiscardNull = value; }
		}

		public bool CtsHolding
		{
			get { return m_Port.CtsHolding; }
		}

		public bool DsrHolding
		{
			get { return m_Port.DsrHolding; }
		}

		public bool CDHolding
		{
			get { return m_Port.CDHolding; }
		}

		public bool IsOpen
		{
			get { return m_Port.IsOpen; }
		}

		public int BytesToWrite
		{
			get { return m_Port.BytesToWrite; }
		}

		public void Open()
		{
			m_Port.Open();
		}

		public void Close()
		{
			m_Port.Close();
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			return m_Port.Read(buffer, offset, count);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			m_Port.Write(buffer, offset, count);
		}
	}
}
