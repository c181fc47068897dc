/*
 * Keeps watch over the devices that have been set up (DeviceBase.InitDevice adds each one, Dispose
 * removes it): every TrackPeriod seconds it has each tracked device query its CheckAliveCommand
 * block (DeviceBase.CheckAlive, which counts a device in a firmware update as answering, since it
 * restarts on purpose). A device that answers has its count of missed checks cleared; a device
 * that misses MaxFailCount checks in a row is no longer tracked and its OnLostContact marks it
 * offline and raises its LostContact event, on which the managers drop it. The single shared
 * instance comes from Instance; the check thread starts with the first device and ends with
 * Dispose.
 */
using System;
using System.Collections;
using System.Threading;
using SelbeVex;

namespace ObdaTia
{
	public class DeviceTracker
	{
		#region Fields
		private static readonly object m_InstanceLock = new object();
		private static DeviceTracker m_Instance;

		/// <summary>
		/// How long Dispose waits for a running round to notice the stop, in milliseconds.
		/// </summary>
		private const int m_StopWait = 3000;

		private ArrayList m_TrackingDevices = new ArrayList();
		/// <summary>
		/// Keys are the tracked devices, values the number of checks each has missed in a row.
		/// </summary>
		private Hashtable m_FailCounts = new Hashtable();
		private int m_TrackPeriod = 10;
		private int m_MaxFailCount = 3;
		private Thread m_TrackThread;
		/// <summary>
		/// Set by Dispose to end the running check thread; each thread has its own.
		/// </summary>
		private ManualResetEvent m_StopEvent;
		#endregion

		#region Events
		/// <summary>
		/// Raised with the device as sender when a device starts or stops being tracked.
		/// </summary>
		public event EventHandler DeviceAttached;
		public event EventHandler DeviceDetached;
		#endregion

		private DeviceTracker()
		{
		}

		#region Properties
		public static DeviceTracker Instance
		{
			get
			{
				if (m_Instance == null)
				{
					lock (m_InstanceLock)
					{
						if (m_Instance == null)
						{
							m_Instance = new DeviceTracker();
						}
					}
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Seconds between two checks of a device; 0 or less pauses the checks.
		/// </summary>
		public int TrackPeriod
		{
			get { return m_TrackPeriod; }
			set { m_TrackPeriod = value; }
		}

		/// <summary>
		/// Checks in a row a device may miss before it counts as lost.
		/// </summary>
		public int MaxFailCount
		{
			get { return m_MaxFailCount; }
			set { m_MaxFailCount = value; }
		}

		/// <summary>
		/// A copy of the list of tracked devices.
		/// </summary>
		public ArrayList TrackingDevices
		{
			get
			{
				lock (m_TrackingDevices)
				{
					return new ArrayList(m_TrackingDevices);
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Starts tracking the device (again with no missed checks); a device already tracked is
		/// not added twice.
		/// </summary>
		public void Add(DeviceBase device)
		{
			lock (m_TrackingDevices)
			{
				m_FailCounts[device] = 0;
				if (m_TrackingDevices.Contains(device))
				{
					return;
				}
				m_TrackingDevices.Add(device);
				if (m_TrackThread == null)
				{
					ManualResetEvent stopEvent = new ManualResetEvent(false);
					m_StopEvent = stopEvent;
					m_TrackThread = new Thread(delegate() { TrackThread(stopEvent); });
					m_TrackThread.Name = "DeviceTrackerThread";
					m_TrackThread.IsBackground = true;
					m_TrackThread.Start();
				}
			}
			OnDeviceAttached(device);
		}

		/// <summary>
		/// Stops tracking the device, as when it is disposed.
		/// </summary>
		public void Remove(DeviceBase device)
		{
			lock (m_TrackingDevices)
			{
				if (!m_TrackingDevices.Contains(device))
				{
					return;
				}
				m_TrackingDevices.Remove(device);
				m_FailCounts.Remove(device);
			}
			OnDeviceDetached(device);
		}

		/// <summary>
		/// Ends the check thread and forgets every device; a later Add starts again.
		/// </summary>
		public void Dispose()
		{
			Thread thread;
			lock (m_TrackingDevices)
			{
				thread = m_TrackThread;
				m_TrackThread = null;
				if (m_StopEvent != null)
				{
					m_StopEvent.Set();
				}
				m_TrackingDevices.Clear();
				m_FailCounts.Clear();
			}
			if (thread != null && thread != Thread.CurrentThread)
			{
				thread.Join(m_StopWait);
			}
		}
		#endregion

		#region Private Methods
		private void TrackThread(ManualResetEvent stopEvent)
		{
			while (true)
			{
				int period = m_TrackPeriod;
				if (stopEvent.WaitOne(period > 0 ? period * 1000 : 1000))
				{
					return;
				}
				if (period > 0)
				{
					try
					{
						CheckDevices(stopEvent);
					}
					catch (Exception ex)
					{
						SelnoviaLog.LogException(ex, ToString());
					}
				}
			}
		}

		/// <summary>
		/// One round: every tracked device is asked at once, each on a pool thread, through its
		/// own CheckAlive (its alive query over its own connection); the round ends when all have
		/// answered or failed.
		/// </summary>
		private void CheckDevices(ManualResetEvent stopEvent)
		{
			ArrayList devices = TrackingDevices;
			if (devices.Count == 0)
			{
				return;
			}
			Hashtable alive = Hashtable.Synchronized(new Hashtable());
			CountdownEvent done = new CountdownEvent(devices.Count);
			foreach (DeviceBase device in devices)
			{
				DeviceBase checkedDevice = device;
				ThreadPool.QueueUserWorkItem(delegate(object state)
				{
					try
					{
						alive[checkedDevice] = checkedDevice.CheckAlive();
					}
					catch (Exception ex)
					{
						SelnoviaLog.LogException(ex, ToString());
						alive[checkedDevice] = false;
					}
					finally
					{
						done.Signal();
					}
				});
			}
			WaitHandle.WaitAny(new WaitHandle[] { done.WaitHandle, stopEvent });
			if (stopEvent.WaitOne(0))
			{
				return;
			}

			foreach (DeviceBase device in devices)
			{
				bool lost = false;
				lock (m_TrackingDevices)
				{
					// A device removed while it was checked is left alone.
					if (!m_TrackingDevices.Contains(device))
					{
						continue;
					}
					if ((bool)alive[device])
					{
						m_FailCounts[device] = 0;
						continue;
					}
					int failCount = (int)m_FailCounts[device] + 1;
					m_FailCounts[device] = failCount;
					SelnoviaLog.WriteLog(MsgLevel.Debug, device.DeviceName + " (" + device.GetIPAddress(0) + ") missed check " + failCount, ToString());
					if (failCount >= m_MaxFailCount)
					{
						m_TrackingDevices.Remove(device);
						m_FailCounts.Remove(device);
						lost = true;
					}
				}
				if (lost)
				{
					SelnoviaLog.WriteLog(MsgLevel.Log, device.DeviceName + " (" + device.GetIPAddress(0) + ") lost contact", ToString());
					OnDeviceDetached(device);
					device.OnLostContact();
				}
			}
		}

		private void OnDeviceAttached(DeviceBase device)
		{
			if (DeviceAttached != null)
			{
				DeviceAttached(device, EventArgs.Empty);
			}
		}

		private void OnDeviceDetached(DeviceBase device)
		{
			if (DeviceDetached != null)
			{
				DeviceDetached(device, EventArgs.Empty);
			}
		}
		#endregion
	}
}
