using System.Net;
using JALBEBEXConfigBase;
using SelbeVex;


namespace SelvoNix
{
	//Delegates
	/// <summary>
	/// Represents the method that handles a reply received from a supported device and the address it came from.
	/// </summary>
	public delegate void DeviceFoundEventHandler(ref byte[] DeviceReplyData, IPEndPoint RemoteIpEndPoint, IPAddress bindingIP);


}
