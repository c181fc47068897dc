using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaInstallDriver.
	/// </summary>
	public class SelnoviaInstallDriver
	{
		private delegate bool EnumWinCallBack(int wnd, int param);

		private static bool searchFinish;
		private Thread searchThread;

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWinCallBack enumFunc, int param);
		[DllImport("user32.dll")]
		private static extern int GetClassName(int hwnd, StringBuilder className, int maxCount);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int GetWindowTextLength(int wnd);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int GetWindowText(int wnd, StringBuilder str, int maxCount);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int FindWindowEx(int hwndParent, int hwndChildAfter, string lpszClass, string lpszWindow);
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(int wnd);
		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		private static extern void KeybdEvent(byte vk, byte scan, uint flags, int extraInfo);

		public SelnoviaInstallDriver()
		{
		}

		public static bool EnumWinProc(int wnd, int param)
		{
			StringBuilder builder = new StringBuilder();
			if(GetClassName(wnd, builder, builder.Capacity) > 0)
			{
				if(builder.ToString() == "#32770")
				{
					int wndTemp = 0;
					do
					{
						wndTemp = FindWindowEx(wnd, wndTemp, "Static", null);
						if(wndTemp != 0)
						{
							StringBuilder builder2 = new StringBuilder(GetWindowTextLength(wndTemp) + 1);
							if(GetWindowText(wndTemp, builder2, builder2.Capacity) > 13)
							{
								builder2.Remove(13, builder2.Length - 13);
								if(builder2.ToString() == "JALBEBEX VCOM Port")
								{
									SetForegroundWindow(wnd);
									KeybdEvent(0x12, 0, (uint)0x01, 0);
									KeybdEvent(0x43, 0, (uint)0x01, 0);
									KeybdEvent(0x43, 0, (uint)0x03, 0);
									KeybdEvent(0x12, 0, (uint)0x03, 0);
									searchFinish = true;
									return false;
								}
							}
						}
					} while(wndTemp != 0);
				}
			}
			return true;
		}

		public void Start()
		{
			if(searchThread == null)
			{
				searchThread = new Thread(new ThreadStart(SearchInstallDriverThread));
				searchThread.Name = "SearchFormThread";
				searchThread.Start();
			}
		}

		public void Stop()
		{
			if(searchThread != null)
			{
				searchThread.Abort();
				searchThread.Join();
				searchThread = null;
			}
		}

		private void SearchInstallDriverThread()
		{
			searchFinish = false;
			EnumWinCallBack enumWinCallBack = new EnumWinCallBack(EnumWinProc);
			while(!searchFinish)
			{
				EnumWindows(enumWinCallBack, 0);
				Thread.Sleep(100);
			}
		}
	}
}
