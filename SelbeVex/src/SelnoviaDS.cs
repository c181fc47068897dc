/*
 * Shared enums and delegate types used across the library: layout and control-attribute selectors,
 * input masks for device fields, event handler shapes, and the ISocketDispatch contract that
 * SocketDispatcher calls for each registered socket.
 */
using System;
using System.Net.Sockets;

namespace SelbeVex
{
    public enum LocationOffset
    {
        None, Right, Left, Top, Bottom
    }

    public enum ControlAttributes
    {
        None, Height, Width, Size, Location, Top, Left, Bottom, Right, Enabled, Visiable, Name, Text
    }

    public enum DataMask
    {
        None,
        IpAddress,
        SubnetMaskAddress,
        DnsAddress,
        SnmpIpAddress,
        MacAddress,
        ReadOnlyPassword,
        MqttUsername,
        MqttPassword,
        ReadWritePassword,
        PeerIpAddress,
        Integer,
        Decimal,
        Hexadecimal
    }

	public delegate void TreeNodeEvent( System.Windows.Forms.TreeNode node );


	/// <summary>
	/// Represents the method that will handle StringEvent
	/// </summary>
	public delegate void StringEventHandler( object sender, StringEventArgs e );

	
	/// <summary>
	/// SocketDispatcher Event proccess handler
	/// </summary>
	public delegate void NumericEventHandler( object sender, NumericEventArgs e );

	/// <summary>
	/// Interface for SocketDispatcher
	/// </summary>
	public interface ISocketDispatch
	{
		object Owner { get; }
		/// <summary>
		/// SocketDispatcher calls this on its worker thread when s is readable; returning false
		/// makes it unregister the socket without closing it.
		/// </summary>
		bool OnDataArrive( Socket s );
		/// <summary>
		/// Called for a socket reported in error, which the dispatcher then removes regardless.
		/// </summary>
		void OnSocketSelectError();
		void OnSocketInitError();
	}

	/// <summary>
	/// Generic no arguments event handler delegate
	/// </summary>
	public delegate void NoArgsEventHandler();
}
