/*
 * Stand-in for the parameters that the Windows virtual COM (VCOM) driver keeps per virtual port in
 * the registry (its device's Parameters key): the COM number and name, the device model it is
 * mapped to, the device's MACs and addresses, the device's serial port number, and the connection
 * and serial settings. VirtualComDriver stores these records.
 */
namespace VcomDriver
{
	public class VcomPort
	{
		public uint Index;
		public string ComName = string.Empty;
		public uint Model;
		public string Mac1 = string.Empty;
		public string Mac2 = string.Empty;
		public string Addr1 = string.Empty;
		public string Addr2 = string.Empty;
		public uint Port;
		public uint Mode;
		public uint AutoConnect;
		/// <summary>
		/// True when the extension settings below were stored with the port.
		/// </summary>
		public bool HasExtension;
		public uint TcpRecvTimeout;
		public uint ConnDelay;
		public uint ConnTimeout;
		public uint InitDelay;
		public uint CloseDelay;
		public uint BaudRate;
		public uint Parity;
		public uint DataBits;
		public uint StopBits;
		public uint FlowControl;
		public uint IgnorePurge;
	}
}
