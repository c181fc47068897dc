using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// SocketList - this class has singleton pattern
	/// It provides a socket selecting mechanism.
	/// and they should implement interface ISocketDispatch
	/// </summary>
	public sealed class SocketDispatcher
	{
		public event EventHandler SocketAttached;
		public event EventHandler SocketDetached;
		public event EventHandler ServiceStopped;
		public event NumericEventHandler SocketSelecting;
		public event NumericEventHandler SocketSelected;

		private static readonly SocketDispatcher instance = new SocketDispatcher();
		
		private SocketDispatcher()
		{
			m_Once = false;
		}

		/// <summary>
		/// Get the instance of class SocketDispatcher
		/// </summary>
		public static SocketDispatcher Instance
		{
			get
			{
				return instance;
			}
		}		

		/// <summary>
		/// Current Socket List
		/// </summary>
		public ArrayList SocketList
		{
			get{ lock (m_SockLock) { return (ArrayList)socketsList.Clone(); } }
		}

		/// <summary>
		/// Current socket to device hashtable
		/// key is socket, value is ISocketDispatch
		/// </summary>
		public Hashtable SocketToDeviceHashtable
		{
			get{return (Hashtable)socketToDeviceHashtable.Clone();}
		}

		/// <summary>
		/// Add a socket to current SocketList
		/// </summary>
		/// <param name="socket">A socket to add</param>
		/// <param name="device">A device implements an ISocketDispatch</param>
		public void AddSocket(Socket socket, ISocketDispatch device)
		{
			if (socketEOS)
				return;

			if (socketsList.Contains(socket))
				return;

			lock (m_SockLock)
			{
				socketsList.Add(socket);
				socketToDeviceHashtable.Add(socket, device);

				if (socketThread == null)
				{
					socketThread = new Thread(new ThreadStart(SocketSelectThread));
					socketThread.Name = "SocketDispatcherSelectThread";
					socketThread.Start();
				}
			}

			OnSocketAttached();
		}

		/// <summary>
		/// Delete a specific socket from socket list
		/// </summary>
		/// <param name="socket">A socket to delete</param>
		public void DelSocket(Socket socket)
		{
			if (socketsList.Contains(socket))
			{
				lock (m_SockLock)
				{
					socketsList.Remove(socket);
					if (socketToDeviceHashtable.Contains(socket))
					{
						socketToDeviceHashtable.Remove(socket);	
					}
				}
			}
			OnSocketDetached();
		}

		/// <summary>
		/// Clear all the sockets in the list
		/// </summary>
		public void ClearSocket()
		{
			lock (m_SockLock)
			{
				socketsList.Clear();
				socketToDeviceHashtable.Clear();	
			}

			OnSocketDetached();
		}

		/// <summary>
		/// Call this when service is stopped, because there will be no method to
		/// notify all the devices to stop, this dispatcher will do it.
		/// </summary>
		public void EndOfService()
		{
			//Stop selecting action
			socketEOS = true;

			//Clear all the sockets
			lock (m_SockLock)
			{
				socketsList.Clear();
				socketToDeviceHashtable.Clear();
			}

			//Wait the socketThread to exit, it should hurry up with
			//a bit of delay, if exception throws, no matter
			try{socketThread.Join(1000);}
			catch(Exception ex)
			{SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());}
			socketThread = null;

			OnServiceStopped();
		}

		private static object m_SockLock = new object();
		private Thread socketThread = null;
		private ArrayList socketsList = new ArrayList();
		private bool socketEOS = false;
		private int selectCounter;
		private Hashtable socketToDeviceHashtable = new Hashtable();
		
		private static string m_Message1 = "System is busy,please wait for 30 seconds then system will reconnect to device.";
		private static string m_Message2="Be careful";

		private void SysNotifyMsg()
		{
			SelnoviaDataNode adn = SelnoviaLanguage.GetDataNode("SocketDispatcher");
			m_Message1 = adn["Message1"].GetString(m_Message1);
			m_Message2 = adn["Message2"].GetString(m_Message2);
			
			System.Windows.Forms.MessageBox.Show(m_Message1,m_Message2,
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Exclamation);
		}
		
		/// <summary>
		/// Uses SocketSelect to provide a dispatcher mechanism for mutliple
		/// sockets.
		/// </summary>
		private void SocketSelectThread()
		{
			selectCounter = 0;

			//Begin polling
			while (true)
			{
				lock (m_SockLock)
				{
					if (socketsList.Count == 0 || socketEOS)
					{
						socketThread = null;
						break;
					}
				}
				selectCounter++;
				OnSocketSeletcting();

				try
				{
					ArrayList readList = SocketList;
					ArrayList exceptionList = SocketList;

					Socket.Select(readList, null, exceptionList, 500000);
                    
					//Handle the socket those can be read
					foreach (Socket s in readList)
					{
						
						ISocketDispatch device = (ISocketDispatch)socketToDeviceHashtable[s];
                        
						try
						{
							//Ask the device to handle it,
							if (device == null)
								throw new Exception("An null device socket");

							if (device.OnDataArrive(s) == false)
								DelSocket(s);
						}
						catch (Exception ex) 
						{
							//Something wrong with the before, delete it
							//Log, can not read...
							SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
							DelSocket(s);
						}
					}

					//Handle the socket those have exception cases
					foreach (Socket s in exceptionList)
					{
						ISocketDispatch device = (ISocketDispatch)socketToDeviceHashtable[s];

						try
						{
							if (device == null)
								throw new Exception("An null device socket");
							device.OnSocketSelectError();
						}
						catch (Exception ex)
						{
							SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
						}

						DelSocket(s);
					}

				}
				catch (SocketException sex)
				{
					SelnoviaLog.LogException(sex, ToString());
					
					foreach (Socket sock in SocketList)
					{
						try
						{
							IPEndPoint ep = (IPEndPoint)sock.LocalEndPoint;
						}
						catch (Exception ex)
						{
							SelnoviaLog.LogException(ex, ToString());
							
							DelSocket(sock);
						}
					}
				}
				catch (Exception ex)
				{
					SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
					
					if(m_Once==false)
					{
						m_Once = true;
						ArrayList list = SocketList;
						ISocketDispatch d = list.Count > 0 ? (ISocketDispatch) socketToDeviceHashtable[list[0]] : null;

						if(d!=null) 
							d.OnSocketInitError();
					}
				}
				
				OnSocketSelected();

				if (socketsList.Count == 1)
					Thread.Sleep(100);
				else
					Thread.Sleep(0);
			}

			SelnoviaLog.WriteLog(MsgLevel.Log, "SocketDispatcher Thread exiting...", ToString());
		}
		static bool m_Once = false;
		private void OnSocketAttached()
		{
			if (SocketAttached != null)
				SocketAttached(this, EventArgs.Empty);
		}

		private void OnSocketDetached()
		{
			if (SocketDetached != null)
				SocketDetached(this, EventArgs.Empty);
		}

		private void OnServiceStopped()
		{
			if (ServiceStopped != null)
				ServiceStopped(this, EventArgs.Empty);
		}

		private void OnSocketSeletcting()
		{
			if (SocketSelecting != null)
				SocketSelecting(this, new NumericEventArgs(selectCounter));
		}

		private void OnSocketSelected()
		{
			if (SocketSelected != null)
				SocketSelected(this, new NumericEventArgs(selectCounter));
		}
	}
}
