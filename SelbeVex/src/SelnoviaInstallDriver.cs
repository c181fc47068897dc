/*
 * Polls the open top-level windows on a background thread until it finds a dialog holding a given
 * static text, then brings that dialog to the front and sends it Alt+C. Start launches one thread
 * that calls EnumWindows every 100 ms, and each pass runs EnumWinProc on every window. EnumWinProc
 * sets the static searchFinish flag, which ends the polling loop. Stop aborts and joins the thread
 * so that Start can launch a new one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;


namespace SelbeVex
{
	// 自動安裝USB驅動程式
	public class SelnoviaInstallDriver
	{
		private Thread searchThread;
		private static bool searchFinish;


		[DllImport("user32.dll")]
		private static extern bool EnumWindows( EnumWinCallBack enumFunc, int param);

		[DllImport("user32.dll")]
		private static extern int GetClassName( int hwnd, StringBuilder className, int maxCount);

		[DllImport("user32.dll",
			CharSet = CharSet.Auto,
			SetLastError = true)]
		private static extern int GetWindowTextLength(int wnd);

		[DllImport("user32.dll",
			CharSet = CharSet.Auto,
			SetLastError = true)]
		private static extern int GetWindowText( int wnd, StringBuilder str, int maxCount );

		[DllImport("user32.dll",
			CharSet = CharSet.Auto,
			SetLastError = true)]
		private static extern int FindWindowEx( int hwndParent, int hwndChildAfter, string lpszClass, string lpszWindow );

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(int wnd);

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		private static extern void KeybdEvent( byte vk, byte scan, UInt32 flags, int extraInfo );
		
		// 自動安裝USB驅動程式
		public SelnoviaInstallDriver()
		{
		}

		private delegate bool EnumWinCallBack( int wnd, int param );

		/// <summary>
		/// Returning false tells EnumWindows to stop enumerating; returning true moves on to the
		/// next window.
		/// </summary>
		public static bool EnumWinProc( int wnd, int param )
		{
			StringBuilder className = new StringBuilder();

			// "#32770" is the Windows class name of a standard dialog box, so only dialogs are
			// searched.
			if( GetClassName( wnd, className, className.Capacity ) > 0 && 
				className.ToString() == "#32770" )
			{
				int subWnd = 0;
				// Walks the dialog's Static children one at a time: passing the previous child as
				// hwndChildAfter makes FindWindowEx return the next one, and 0 means there are no
				// more.
				do
				{
					subWnd = FindWindowEx( wnd, subWnd, "Static", null );
					if (subWnd == 0)
						break;

					StringBuilder windowText = new StringBuilder(GetWindowTextLength(subWnd) + 1);
					if( GetWindowText( subWnd, windowText, windowText.Capacity ) > 13 )
					{
						windowText.Remove( 13, windowText.Length - 13 );
						if( windowText.ToString() == "JALBEBEX VCOM Port" )
						{
							// 先把 wnd 移至前景
							SetForegroundWindow( wnd );
							// 模擬按壓 Alt+C 鍵來確認更新驅動程式
							KeybdEvent( 0x12, 0, 0x00000001, 0 );
							// The keybd_event flag 0x2 marks a key release, so the four calls
							// press Alt, press C, release C and release Alt, in that order.
							KeybdEvent( 0x43, 0, 0x00000001, 0 );
							KeybdEvent( 0x43, 0, 0x00000002 | 0x00000001, 0 );
							KeybdEvent( 0x12, 0, 0x00000002 | 0x00000001, 0 );
							searchFinish = true;
							return false;
						}
					}
				}
				while( subWnd != 0 );
			}
			return true;
		}

		// 開始執行搜尋安裝程式
		public void Start()
		{
			if (searchThread == null)
			{
				searchThread = new Thread(SearchInstallDriverThread);
				searchThread.Name = "SearchFormThread";
				searchThread.Start();
			}
		}

		// 停止執行搜尋安裝程式
		public void Stop()
		{
			if (searchThread != null)
			{
				searchThread.Abort();
				searchThread.Join();
				searchThread = null;
			}
		}

		// 搜尋指定的 Window Class 
		private void SearchInstallDriverThread()
		{
			// Reset before the loop so that a new search after an earlier success does not stop at
			// once.
			searchFinish = false;

			// The delegate stays in a local for the whole loop, so native code never calls a
			// collected delegate while EnumWindows runs.
			EnumWinCallBack callBack = new EnumWinCallBack( EnumWinProc );
			while( !searchFinish )
			{
				try
				{
					EnumWindows( callBack, 0 );
				}
				catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
				{
					// No user32 on this system, hence no installer dialog to answer.
					SelnoviaLog.WriteLog(MsgLevel.Debug, e.Message, "SelbeVex.SelnoviaInstallDriver");
					return;
				}
				Thread.Sleep( 100 );
			}
		}
	}	// end of class
}
