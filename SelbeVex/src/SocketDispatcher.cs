/*
 * Keeps one process-wide list of connected sockets, each paired with the ISocketDispatch device
 * that owns it, and runs a single background thread that polls them all with Socket.Select.
 * Devices register with AddSocket, which starts the thread when none is running. Readable sockets
 * go to the device's OnDataArrive and error sockets to OnSocketSelectError, and either path can
 * drop the socket from both collections. The thread ends by itself once the list is empty or
 * EndOfService sets the stop flag, and it clears its own reference so a later AddSocket starts a
 * fresh one. SocketSelecting and SocketSelected are always raised on the worker thread, and
 * SocketDetached is too when the worker drops a socket.
 */
using System;
using System.Threading;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// SocketDispatcher Class
	/// </summary>
	public sealed class SocketDispatcher
	{
		/// <summary>
		/// Created once, when the class is first used; the private constructor keeps any other
		/// instance from being made.
		/// </summary>
		private static readonly SocketDispatcher instance = new SocketDispatcher();
		private SocketDispatcher()
		{
			// m_Once is static, so this reset runs only once, when the single instance is built;
			// after that only the worker's general-exception branch changes it.
			m_Once = false;
		}

		#region Code for singleton pattern

		#region Member Definition
		// For thread safe
		private static object m_SockLock = new object();
		/// <summary>
		/// Set whenever a worker is started and cleared by the worker as it exits, so
		/// null means no select loop is running.
		/// </summary>
		private Thread socketThread = null;
		/// <summary>
		/// Stop flag read by the worker on every pass and by AddSocket; it is only ever set to
		/// true, so after EndOfService no socket can be added again.
		/// </summary>
		private bool socketEOS = false;
		// Create a  Socket collection
		private ArrayList socketsList = new ArrayList();
		/// <summary>
		/// Maps each socket in socketsList to its ISocketDispatch device; additions and removals
		/// change both collections together under m_SockLock.
		/// </summary>
		private Hashtable socketToDeviceHashtable = new Hashtable();
		/// <summary>
		/// Counts select passes since the current worker started; SocketSelecting and
		/// SocketSelected both carry this value, so a pair with the same number belongs to one
		/// pass.
		/// </summary>
		private int selectCounter = 0;

		/// <summary>
		/// Makes the worker call OnSocketInitError at most once for the life of the process,
		/// however many unexpected errors follow.
		/// </summary>
		private static bool m_Once;
		// Message
		private static string m_Message1 = "System is busy,please wait for 30 seconds then system will reconnect to device.";
		/// <summary>
		/// Together with m_Message1 these are default texts; SysNotifyMsg replaces them with
		/// localized strings and shows Message1 as the text and Message2 as the caption.
		/// </summary>
		private static string m_Message2 = "Be careful";
		#endregion
		
		#region Event definition

		#region SocketAttached event
		/// <summary>
		/// Socket device added to the sockets list, socket thread will be started
		/// if it is not still running
		/// </summary>
		public event EventHandler SocketAttached;
		#endregion

		#region SocketDetached event
		/// <summary>
		/// Socket device removed out of the sockets list
		/// </summary>
		public event EventHandler SocketDetached;
		#endregion

		#region ServiceStopped event
		/// <summary>
		/// SocketDispatcher service running stopped due to socketEOS described above
		/// </summary>
		public event EventHandler ServiceStopped;
		#endregion

		#region SocketSelecting event
		/// <summary>
		/// This event occured if socket device is in blocking period
		/// </summary>
		public event NumericEventHandler SocketSelecting;
		#endregion

		#region SocketSelected event
		/// <summary>
		/// This event occured if socket device blocking waiting period timed out
		/// and blocking state ended.
		/// </summary>
		public event NumericEventHandler SocketSelected;
		#endregion

		#endregion

		#region Properties
		/// <summary>
		/// Singleton SocketDispatcher
		/// </summary>
		public static SocketDispatcher Instance
		{
			get
			{
				return instance;
			}
		}


		// Return sockets list
		public ArrayList SocketList
		{
			get
			{
				// Returns a shallow copy, so callers can enumerate or change it without touching
				// the worker's list; the Socket objects themselves are shared.
				lock ( m_SockLock )
				{
					return (ArrayList)this.socketsList.Clone();
				}
			}
		}

		public Hashtable SocketToDeviceHashtable
		{
			get
			{
				// Also a shallow copy; edits to it never reach the dispatcher's map.
				return (Hashtable)this.socketToDeviceHashtable.Clone();
			}
		}
		#endregion

		/// <summary>
		/// Add Socket device to sockets list and will start a thread to blocking
		/// waiting data, this will only be called by Socket device
		/// </summary>
		public void AddSocket( Socket socket, ISocketDispatch device )
		{
			// After EndOfService the call is ignored and no event fires.
			if ( this.socketEOS )
			{
				return;
			}
			// if this socket already exist in list, return;
			if ( this.socketsList.Contains( socket ) )
			{
				// A repeat registration is dropped here, which also keeps Hashtable.Add below from
				// throwing on a duplicate key.
				return;
			}

			// Add this socket to list
			lock ( m_SockLock )
			{
				this.socketsList.Add( socket );
                this.socketToDeviceHashtable.Add(socket, device);
            // Only one worker runs at a time; it sets socketThread back to null when its list
            // empties, so adding after that starts a new thread with the counter reset to zero.
            if (socketThread == null)
            {
                // Config waiting socket objects thread
                this.socketThread = new Thread(new ThreadStart(SocketSelectThread));
                this.socketThread.Name = "SocketDispatcherSelectThread";
                // strarting thread
                this.socketThread.Start();
            }
			}
			// Send socket attached event
			OnSocketAttached();
		}
		

		/// <summary>
		/// Remove Socket from the list
		/// </summary>
		public void DelSocket( Socket socket )
		{
			// The socket is not closed here, unlike in ClearSocket, and SocketDetached fires even
			// when the socket was never registered.
			if ( this.socketsList.Contains( socket ) )
			{
				lock ( m_SockLock )
				{
					// removed from list
					this.socketsList.Remove( socket );
                    if (this.socketToDeviceHashtable.Contains(socket))
                    {
                        this.socketToDeviceHashtable.Remove(socket);
                    }
				}
			}
			// Fire the socket detached event
			OnSocketDetached();
		}

		/// <summary>
		/// Clear sockets list
		/// </summary>
		public void ClearSocket()
		{
            // Closes every registered socket before emptying both collections; the worker then
            // leaves its loop at its next check because the list is empty.
            lock (m_SockLock)
            {
                foreach (Socket socket in this.socketsList)
                {
                    socket.Close();
                }
                // Clear all sockets from list
                this.socketsList.Clear();
                this.socketToDeviceHashtable.Clear();
            }
			// Fire the socket detached event
			OnSocketDetached();
		}

		/// <summary>
		/// Post socket thread to exit
		/// </summary>
		public void EndOfService()
		{
			// This is the exit flag of socket selecting thread
			this.socketEOS = true;
			// We must wait for socket ending in socket thread
			lock ( m_SockLock )
			{
				// Emptying the list also fails the worker's loop condition, so it stops at its
				// next check even before it sees socketEOS.
				this.socketsList.Clear();
                this.socketToDeviceHashtable.Clear();
			}

			try
			{
				// Waits at most one second for the worker, which covers one 0.5 s select plus its
				// sleep; if no worker was ever started, socketThread is null, Join throws a
				// NullReferenceException, and that is only logged as a warning.
				this.socketThread.Join( 1000 );
			}
			catch ( Exception ex )
			{
				SelnoviaLog.WriteLog( MsgLevel.Warning, ex.Message, this.ToString() );
			}
			this.socketThread = null;
			// Fire the service stopped event
			OnServiceStopped();
		}
		/// <summary>
		/// Notify user will be doing System reset and wait for a while.
		/// </summary>
		private void SysNotifyMsg()
		{
			// Reads localized strings from the language data node, passing the current text to
			// GetString for each key.
			SelnoviaDataNode node = SelnoviaLanguage.GetDataNode ("SocketDispatcher");
			m_Message1 = node["Message1"].GetString(m_Message1);
			m_Message2 = node["Message2"].GetString(m_Message2);
			MessageBox.Show ( m_Message1, m_Message2, MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}
		/// <summary>
		/// Socket thread.
		/// </summary>
		private void SocketSelectThread()
		{
			// Each new worker restarts the pass count at zero, so the first events of a run carry
			// 1.
			this.selectCounter = 0;
			while ( this.socketsList.Count > 0 && !this.socketEOS )
			{
				this.selectCounter++;
				// We fire a socket selecting too when blocking something.
				OnSocketSeletcting();

				try
				{
					// Select removes sockets that are not ready from the lists it is given, so
					// each pass works on fresh copies and the master list stays whole.
					ArrayList rSockList = this.SocketList;
					ArrayList eSockList = this.SocketList;
					// The timeout is in microseconds, so 500000 is half a second; afterwards
					// rSockList holds sockets with data or a closed connection, and eSockList
					// holds those with errors.
					Socket.Select( rSockList, null, eSockList, 500000 );

					// Dispatch socket read action
					foreach ( Socket s in rSockList )
					{
						ISocketDispatch socketdev = (ISocketDispatch)this.socketToDeviceHashtable[s];
                        try
                        {
                            if (socketdev == null)
                            {
                                throw new Exception("An null device socket");
                            }
                            // A false return means the device is finished with the socket, so it
                            // is dropped from both collections.
                            if (!socketdev.OnDataArrive(s))
                            {
                                DelSocket(s);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A missing device or an exception from the device also drops the
                            // socket, after the message is logged.
                            SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, this.ToString());
                            // Diconnect error socket
                            DelSocket(s);
                        }
					}

					// Dispatch socket error
					foreach ( Socket s in eSockList )
					{
						ISocketDispatch socketdev = (ISocketDispatch)this.socketToDeviceHashtable[s];
                        try
                        {
                            if (socketdev == null)
                            {
                                throw new Exception("An null device socket");
                            }
                            // Every socket in the error list is removed after the device is told,
                            // whether or not the device call succeeded.
                            socketdev.OnSocketSelectError();
                        }
                        catch (Exception ex)
                        {
                            SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, this.ToString());
                        }
						// Error socket be removed
						DelSocket( s );
					}
				}
                catch (SocketException sockex)
                {
                    // On a SocketException each registered socket is probed by reading
                    // LocalEndPoint; a closed socket throws ObjectDisposedException there and is
                    // removed.
                    SelnoviaLog.LogException( sockex, this.ToString() );

                    // check ourself socket if error socket existed. Not safe, but have chance to remove error socket from list
                    foreach ( Socket s in this.SocketList )
                    {
                        try
                        {
                            IPEndPoint endPoint = (IPEndPoint)s.LocalEndPoint;
                        }
                        catch ( Exception ex )
                        {
                            SelnoviaLog.LogException( ex, this.ToString() );
                            DelSocket( s );
                        }
                    }
                }
				catch ( Exception ex )
				{
					SelnoviaLog.WriteLog( MsgLevel.Error, ex.Message, this.ToString() );
					// Only the first unexpected error in the process reaches a device: the device
					// mapped to the first registered socket gets OnSocketInitError.
					ArrayList currentList = this.SocketList;
					if (!m_Once && currentList.Count > 0)
					{
						m_Once = true;
						ISocketDispatch socketdev = (ISocketDispatch)this.socketToDeviceHashtable[currentList[0]];
						if ( socketdev != null )
						{
							socketdev.OnSocketInitError();
						}
					}
					
				}

				// Send socket selected event
				OnSocketSelected();

				// With one socket and no traffic a pass lasts about 0.6 s, that is 0.5 s in Select
				// plus this 100 ms sleep; with several sockets, Sleep(0) only gives up the rest of
				// the time slice.
				if ( this.socketsList.Count == 1 )
				{
					// Small delay for preventing frequently IO operation across network
					// In single socket mode!
					Thread.Sleep( 100 );
				}
				else
				{
					// There is more than one socket be handling we donnot need
					Thread.Sleep( 0 );
				}
			}
			// Clear Object
			lock ( m_SockLock )
			{
				if ( this.socketsList.Count > 0 && !this.socketEOS )
				{
					this.socketThread = new Thread(new ThreadStart(SocketSelectThread));
					this.socketThread.Name = "SocketDispatcherSelectThread";
					this.socketThread.Start();
				}
				else
				{
					this.socketThread = null;
				}
			}
			SelnoviaLog.WriteLog( MsgLevel.Log, "SocketDispatcher Thread exiting...", this.ToString() );
		}
		
		/// <summary>
		/// Each raiser checks for subscribers and calls them on the current thread, so handlers
		/// that touch Windows Forms controls must marshal to the UI thread themselves.
		/// </summary>
		private void OnSocketAttached()
		{
			if ( SocketAttached != null )
			{
				SocketAttached( this, EventArgs.Empty );
			}
		}

		private void OnSocketDetached()
		{
			if ( SocketDetached != null )
			{
				SocketDetached( this, EventArgs.Empty );
			}
		}

		private void OnServiceStopped()
		{
			if ( ServiceStopped != null )
			{
				ServiceStopped( this, EventArgs.Empty );
			}
		}

		private void OnSocketSeletcting()
		{
			if ( SocketSelecting != null )
			{
				// Carries the pass number, for example 3 on the third select of this worker.
				SocketSelecting( this, new NumericEventArgs( this.selectCounter) );
			}
		}

		private void OnSocketSelected()
		{
			if ( SocketSelected != null )
			{
				SocketSelected( this, new NumericEventArgs( this.selectCounter ) );
			}
		}


		#endregion
	}
}
