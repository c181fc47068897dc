/*
 * Shows five diagnostic lists (found, favourite and tracked devices, open sockets, and tree-view
 * image names) in a tabbed form, each rebuilt from its data source. SetFormData must be called
 * once after construction. It stores the sources, fills every list, subscribes to their change
 * events and installs a sorter per list. Each refresh clears its ListView and re-adds every row
 * from scratch, so handlers never need to know what changed. Column clicks flip the direction of
 * that list's own comparer and re-sort, and selecting an image row previews it in the picture box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
	public partial class DebugRuntimeStatisticsForm : Form
	{
		/// <summary>
		/// Stays null until SetFormData assigns it, as do the other sources except m_SD; refreshes
		/// and handlers dereference them, so none may run before that call.
		/// </summary>
		private DeviceManager m_DM;
		private DeviceFavoriteManager m_DFM;
		private DeviceTracker m_DT;
		/// <summary>
		/// Unlike the other sources, the socket dispatcher is taken from its singleton when the
		/// form is constructed rather than passed in.
		/// </summary>
		private SocketDispatcher m_SD = SocketDispatcher.Instance;
		private SelnoviaTreeViewManager m_TVM;

		/// <summary>
		/// Each list has its own comparer, so its sort column and direction survive the other lists
		/// being sorted; the ColumnClick handlers change these.
		/// </summary>
		private SelnoviaComparerListViewItem m_DMComparer = new SelnoviaComparerListViewItem();
		private SelnoviaComparerListViewItem m_DFMComparer = new SelnoviaComparerListViewItem();
		private SelnoviaComparerListViewItem m_DTComparer = new SelnoviaComparerListViewItem();
		private SelnoviaComparerListViewItem m_SDComparer = new SelnoviaComparerListViewItem();
		private SelnoviaComparerListViewItem m_TVMComparer = new SelnoviaComparerListViewItem();

		public DebugRuntimeStatisticsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each page follows the same order: fill the list, subscribe to its source's events, then
		/// install the sorter. Every call adds one more subscription per event, so each handler
		/// then runs once per call.
		/// </summary>
		public void SetFormData(DeviceManager dm, DeviceFavoriteManager dfm, SelnoviaTreeViewManager tvm)
		{
			m_DM = dm;
			m_DFM = dfm;
			// The tracker comes from its singleton rather than from a parameter.
			m_DT = DeviceTracker.Instance;
			m_TVM = tvm;

			#region Device Manager

			this.lvFoundDevices.ColumnClick += new ColumnClickEventHandler(this.lvFoundDevices_ColumnClick);
			this.lvTrackingDevices.ColumnClick += new ColumnClickEventHandler(this.lvTrackingDevices_ColumnClick);
			this.btSDPageRefresh.Click += new EventHandler(this.btSDPageRefresh_Click);
			this.lvSelectedSockets.ColumnClick += new ColumnClickEventHandler(this.lvSelectedSockets_ColumnClick);

			DeviceManagerPageRefresh();
			//Device Manager Event Handler
			this.m_DM.DeviceAttached += new EventHandler(this.dm_DeviceAttached);
			// Attach and detach both lead to the same full rebuild, so one handler serves both
			// events.
			this.m_DM.DeviceDetached += new EventHandler(this.dm_DeviceAttached);

			//iListViewItem Comparer 
			this.lvFoundDevices.Sorting = SortOrder.None;
			// With Sorting left at None, row order is left to the comparer assigned here.
			this.lvFoundDevices.ListViewItemSorter = m_DMComparer;

			#endregion Device Manager

			#region Favorite Manager
			DeviceFavoriteManagerPageRefresh();
			//Favirte Manager Event Handler
			this.m_DFM.DeviceAttached += new EventHandler(this.dfm_DeviceAttached);
			this.m_DFM.DeviceDetached += new EventHandler(this.dfm_DeviceAttached);
			// Device and group events all rebuild the whole list, because the Group column is read
			// from each device's tree-node parent and can change on any of them.
			this.m_DFM.DeviceChanged += new EventHandler(this.dfm_DeviceAttached);
			this.m_DFM.GroupCreated += new EventHandler(this.dfm_DeviceAttached);
			this.m_DFM.GroupRemoved += new EventHandler(this.dfm_DeviceAttached);
			this.m_DFM.GroupCleared += new EventHandler(this.dfm_DeviceAttached);
			
			//iListViewItem Comparer 
			this.lvFavoriteDevices.Sorting = SortOrder.None;
			this.lvFavoriteDevices.ListViewItemSorter = m_DFMComparer;

			this.lvFavoriteDevices.ColumnClick += new ColumnClickEventHandler(this.lvFavoriteDevices_ColumnClick);

			#endregion Favorite Manager

			#region Device Tracker
			DeviceTrackerPageRefresh();
			//DeviceTracker Event Handler
			this.m_DT.DeviceAttached += new EventHandler(this.dt_DeviceAttached);
			this.m_DT.DeviceDetached += new EventHandler(this.dt_DeviceAttached);
			
			//iListViewItem Comparer 
			this.lvTrackingDevices.Sorting = SortOrder.None;
			this.lvTrackingDevices.ListViewItemSorter = m_DTComparer;

			#endregion Device Tracker

			#region Selnovia TreeView

			// button1 is the Refresh button on the tree-view page.
			this.button1.Click += button1_Click;
			this.lvTreeViewImages.SelectedIndexChanged += new EventHandler(this.lvTreeViewImages_SelectedIndexChanged);
			this.lvTreeViewImages.ColumnClick += new ColumnClickEventHandler(lvTreeViewImages_ColumnClick);

			this.TreeViewManagerPageRefresh();
			//TreeViewManager Event Handler
			this.m_TVM.ImageAdded += new EventHandler(this.tvm_ImageAdded);

			//iListViewItem Comparer 
			this.lvTreeViewImages.Sorting = SortOrder.None;
			this.lvTreeViewImages.ListViewItemSorter = m_TVMComparer;

			#endregion Selnovia TreeView

			#region SocketDispatcher

			//SocketDispatcher Event Handler
			SocketDispatcherPageRefresh();
			this.m_SD.SocketAttached += new EventHandler(this.m_SD_SocketAttached);
			this.m_SD.SocketDetached += new EventHandler(this.m_SD_SocketAttached);

			//iListViewItem Comparer 
			this.lvSelectedSockets.Sorting = SortOrder.None;
			this.lvSelectedSockets.ListViewItemSorter = m_SDComparer;

			#endregion Socket Dispatcher
		}

		#region Device Manager
		/// <summary>
		/// When called off the UI thread, it queues itself through BeginInvoke and returns at once,
		/// and the rebuild runs later on the UI thread. The lock serialises rebuilds of this list,
		/// and BeginUpdate/EndUpdate hold back repainting while rows are re-added.
		/// </summary>
		private void DeviceManagerPageRefresh()
		{
			if (this.lvFoundDevices.InvokeRequired)
			{
				this.lvFoundDevices.BeginInvoke(new NoArgsEventHandler(DeviceManagerPageRefresh));
				return;
			}

			lock (this.lvFoundDevices)
			{

				this.lvFoundDevices.BeginUpdate();
				this.lvFoundDevices.Items.Clear();

				ArrayList foundDevices = m_DM.FoundDevices;
				foreach (DeviceBase device in foundDevices)
				{
					ListViewItem lvi = this.lvFoundDevices.Items.Add(device.DeviceTypeName);
					lvi.SubItems.Add(device.DeviceName);

					// Adds one cell per Ethernet port. For example, a device with 2 ports fills
					// Type Name, Device Name, IP 1 and IP 2.
					for (int port = 0; port < device.EthPortAmount; port++)
					{
						lvi.SubItems.Add(device.GetIPAddress(port));
					}					
				}

				this.lvFoundDevices.EndUpdate();
			}
		}
		#endregion DeviceManager

		#region Device Favorite Manager
		private void DeviceFavoriteManagerPageRefresh()
		{
			if (this.lvFavoriteDevices.InvokeRequired)
			{
				this.lvFavoriteDevices.BeginInvoke(new NoArgsEventHandler(DeviceFavoriteManagerPageRefresh));
				return;
			}

			lock (this.lvFavoriteDevices)
			{

				this.lvFavoriteDevices.BeginUpdate();
				this.lvFavoriteDevices.Items.Clear();

				ArrayList foundDevices = m_DFM.DeviceList;
				foreach (DeviceBase device in foundDevices)
				{
					ListViewItem lvi = this.lvFavoriteDevices.Items.Add(device.DeviceTypeName);
					lvi.SubItems.Add(device.DeviceName);
					// The cell is left empty when the device has no node or its node has no
					// parent, so the IP cells still land in the 4th and 5th columns.
					if (device.GetNode() == null || device.GetNode().Parent == null)
					{
						lvi.SubItems.Add(String.Empty);
					}
					else
					{
						lvi.SubItems.Add(device.GetNode().Parent.Text);
					}

					for (int port = 0; port < device.EthPortAmount; port++)
					{
						lvi.SubItems.Add(device.GetIPAddress(port));
					}					
				}

				this.lvFavoriteDevices.EndUpdate();
			}
		}
		#endregion Device Favorite Manager

		#region Device Tracker
		private void DeviceTrackerPageRefresh()
		{
			if (this.lvTrackingDevices.InvokeRequired)
			{
				this.lvTrackingDevices.BeginInvoke(new NoArgsEventHandler(DeviceTrackerPageRefresh));
				return;
			}

			lock (this.lvTrackingDevices)
			{
				this.lvTrackingDevices.BeginUpdate();
				this.lvTrackingDevices.Items.Clear();

				ArrayList foundDevices = m_DT.TrackingDevices;
				foreach (DeviceBase device in foundDevices)
				{
					ListViewItem lvi = this.lvTrackingDevices.Items.Add(device.DeviceTypeName);
					lvi.SubItems.Add(device.DeviceName);
					// Status takes the third column, so the IPs start in the fourth column here.
					lvi.SubItems.Add(device.Status.ToString());

					for (int port = 0; port < device.EthPortAmount; port++)
					{
						lvi.SubItems.Add(device.GetIPAddress(port));
					}		
				}

				this.lvTrackingDevices.EndUpdate();
			}
		}
		#endregion Device Tracker

		#region SocketDispatcher
		private void SocketDispatcherPageRefresh()
		{
			if (this.lvSelectedSockets.InvokeRequired)
			{
				this.lvSelectedSockets.BeginInvoke(new NoArgsEventHandler(SocketDispatcherPageRefresh));
				return;
			}

			lock (this.lvSelectedSockets)
			{
				this.lvSelectedSockets.BeginUpdate();
				this.lvSelectedSockets.Items.Clear();

				ArrayList selectedSockets = m_SD.SocketList;
				Hashtable socketToDeviceTable = m_SD.SocketToDeviceHashtable;

				foreach (System.Net.Sockets.Socket sock in selectedSockets)
				{
					try
					{
						// The try is per socket, so a socket that throws SocketException or
						// ObjectDisposedException is logged and skipped. A row already added
						// before the throw stays in the list with fewer cells.
						ListViewItem lvi = this.lvSelectedSockets.Items.Add(sock.Handle.ToString());
						lvi.SubItems.Add(sock.ProtocolType.ToString());
						// An unbound socket has no local endpoint, and the empty cell keeps the
						// later columns aligned.
						if (sock.LocalEndPoint == null)
						{
							lvi.SubItems.Add(String.Empty);
						}
						else
						{
							lvi.SubItems.Add(sock.LocalEndPoint.ToString());
						}

						ISocketDispatch sockDispatch = (ISocketDispatch)socketToDeviceTable[sock];
						DeviceBase device = (sockDispatch.Owner as DeviceBase);
						// An owner that is not a DeviceBase is shown by the dispatch object's
						// ToString in the Type Name column, with nothing after it.
						if (device == null)
						{
							lvi.SubItems.Add(sockDispatch.ToString());
						}
						else
						{
							lvi.SubItems.Add(device.DeviceTypeName);
							lvi.SubItems.Add(device.DeviceName);

							for (int port = 0; port < device.EthPortAmount; port++)
							{
								string ip = device.GetIPAddress(port);
								// Only non-empty addresses are added, so the cells shift left. For
								// example, if port 0 has no address and port 1 has one, port 1's
								// address appears under IP 1.
								if (ip != null && ip.Length!=0)
								{
									lvi.SubItems.Add(ip);
								}
							}
						}
					}
					catch (System.Net.Sockets.SocketException exx)
					{
						SelnoviaLog.LogException(exx, this.ToString());
					}
					catch (ObjectDisposedException ex)
					{
						SelnoviaLog.LogException(ex, this.ToString());
					}
				}

				// Re-applies the comparer's current column and direction to the rebuilt rows
				// before repainting resumes.
				this.lvSelectedSockets.Sort();
				this.lvSelectedSockets.EndUpdate();
			}
		}
		#endregion SocketDispatcher

		#region Selnovia TreeView
		/// <summary>
		/// Rebuilds the list without an InvokeRequired check or BeginUpdate, so it runs on
		/// whichever thread calls it, including the thread that raises ImageAdded.
		/// </summary>
		private void TreeViewManagerPageRefresh()
		{
			this.lvTreeViewImages.Items.Clear();

			Hashtable hashImage = m_TVM.NameToImageIndexTable;

			foreach (string key in hashImage.Keys)
			{
				ListViewItem lvi = this.lvTreeViewImages.Items.Add(key);
				// The image index is stored as text. lvTreeViewImages_SelectedIndexChanged parses
				// it back.
				lvi.SubItems.Add(hashImage[key].ToString());
			}

			// Hashtable key order is unspecified, so sorting gives the rows a fixed order set by
			// the comparer.
			this.lvTreeViewImages.Sort();
		}
		#endregion Selnovia TreeView

		#region EventHandler
		/// <summary>
		/// Despite its name, this handler is also wired to DeviceDetached. Like the other handlers
		/// in this region, it just rebuilds the whole page.
		/// </summary>
		private void dm_DeviceAttached(object sender, EventArgs e)
		{
			DeviceManagerPageRefresh();
		}

		private void dfm_DeviceAttached(object sender, EventArgs e)
		{
			DeviceFavoriteManagerPageRefresh();
		}

		private void dt_DeviceAttached(object sender, EventArgs e)
		{
			DeviceTrackerPageRefresh();
		}

		private void m_SD_SocketAttached(object sender, EventArgs e)
		{
			SocketDispatcherPageRefresh();
		}

		private void btSDPageRefresh_Click(object sender, EventArgs e)
		{
			SocketDispatcherPageRefresh();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			TreeViewManagerPageRefresh();
		}

		private void tvm_ImageAdded(object sender, EventArgs e)
		{
			TreeViewManagerPageRefresh();
		}

		#endregion EventHandler

		#region IListViewItem ColumnClick

		/// <summary>
		/// The direction flips on every click, whichever column was clicked. For example, Ascending
		/// on column 1 and then a click on column 2 sorts column 2 Descending.
		/// </summary>
		private void lvFoundDevices_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.m_DMComparer.Sorting == SortOrder.Ascending)
			{
				this.m_DMComparer.Sorting = SortOrder.Descending;
			}
			else
			{
				this.m_DMComparer.Sorting = SortOrder.Ascending;
			}
			this.m_DMComparer.Column = e.Column;
			this.lvFoundDevices.Sort();
		}

		/// <summary>
		/// Works the same way as lvFoundDevices_ColumnClick, using the favourite list's own
		/// comparer.
		/// </summary>
		private void lvFavoriteDevices_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.m_DFMComparer.Sorting == SortOrder.Ascending)
			{
				this.m_DFMComparer.Sorting = SortOrder.Descending;
			}
			else
			{
				this.m_DFMComparer.Sorting = SortOrder.Ascending;
			}
			this.m_DFMComparer.Column = e.Column;
			this.lvFavoriteDevices.Sort();
		}

		private void lvTrackingDevices_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.m_DTComparer.Sorting == SortOrder.Ascending)
			{
				this.m_DTComparer.Sorting = SortOrder.Descending;
			}
			else
			{
				this.m_DTComparer.Sorting = SortOrder.Ascending;
			}
			this.m_DTComparer.Column = e.Column;
			this.lvTrackingDevices.Sort();
		}

		/// <summary>
		/// Works the same way for sockets. The setting persists, so SocketDispatcherPageRefresh
		/// sorts rebuilt rows in this order too.
		/// </summary>
		private void lvSelectedSockets_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.m_SDComparer.Sorting == SortOrder.Ascending)
			{
				this.m_SDComparer.Sorting = SortOrder.Descending;
			}
			else
			{
				this.m_SDComparer.Sorting = SortOrder.Ascending;
			}
			this.m_SDComparer.Column = e.Column;
			this.lvSelectedSockets.Sort();
		}

		private void lvTreeViewImages_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.m_TVMComparer.Sorting == SortOrder.Ascending)
			{
				this.m_TVMComparer.Sorting = SortOrder.Descending;
			}
			else
			{
				this.m_TVMComparer.Sorting = SortOrder.Ascending;
			}
			this.m_TVMComparer.Column = e.Column;
			this.lvTreeViewImages.Sort();
		}

		#endregion IListViewItem ColumnClick

		#region ContorlEventHandler
		private void lvTreeViewImages_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lvTreeViewImages.SelectedItems.Count == 0)
			{
				return;
			}

			ListViewItem currLvi = this.lvTreeViewImages.SelectedItems[0];
			// Parsing is expected to succeed because TreeViewManagerPageRefresh wrote this cell
			// from the table's value.
			int index = int.Parse(currLvi.SubItems[1].Text);

			// A negative index loads nothing, so the picture box keeps its previous image.
			// For example, selecting a row showing "3" previews image 3, and a row showing "0"
			// previews image 0.
			if (index < 0)
			{
				return;
			}

			this.pictureBox1.Image = m_TVM.GetImageByIndex(index);
		}
		#endregion ContorlEventHandler

	}
}
