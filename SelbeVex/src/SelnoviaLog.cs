/*
 * Writes timestamped log lines to an optional append-mode file and an optional on-screen window.
 * SelnoviaLog is a singleton whose state is all static. GetInstance must be called once before
 * WriteLog does anything, and LogToFile or LogToMessageWindow choose the outputs. Each line starts
 * with its level digit, which the window uses to filter and colour rows and which is stripped
 * before the line goes to the file. How much of an exception is logged depends on the shared
 * warning level.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Net.Sockets;
using System.Text;

namespace SelbeVex
{
	// logger 類別。 networking 例外事件請呼叫 LogException( SocketException se,  string catelog),其他例外請呼叫 LogException(Exception e, string catelog)
	// 不同等級訊息由 WriteLog(MsgLevel level, string msg, string catelog) 紀錄。 Debug 等級的資訊僅 log 到 file
	// catelog 為呼叫的 class 名稱，log 訊息時會附加在 msg 之前
	public sealed class SelnoviaLog : IDisposable
	{
		private object listLock = new object();
		private static readonly object instanceLock = new object();
		// singleton object
		private static SelnoviaLog instance = null;
		/// <summary>
		/// Static, so a single Dispose call sets the flag for the whole process.
		/// </summary>
		private static bool disposed = false;

		// for logging to file
		private static string fileName = string.Empty;
		private static FileStream fileStream = null;

		// for logging to window
		private static SelnoviaLogMessageForm logForm = null;

		// Exception Writing Mode
		private static ExceptionWarningLevel exceptionWarningLevel = ExceptionWarningLevel.Simple;

		private SelnoviaLog()
		{
		}

		~SelnoviaLog()
		{
			Dispose(false);
		}

		public ExceptionWarningLevel WarningLevel
		{
			get
			{
				return exceptionWarningLevel;
			}
			set
			{
				exceptionWarningLevel = value;
			}
		}

		/// <summary>
		/// Double-checked locking: the lock is taken only while no instance exists, and the second
		/// check stops two threads that both passed the first check from each creating one.
		/// </summary>
		public static SelnoviaLog GetInstance()
		{
			if (instance == null)
			{
				lock (instanceLock)
				{
					if (instance == null)
					{
						instance = new SelnoviaLog();
					}
				}
			}
			return instance;
		}

		public static void LogException(Exception e, string catelog)
		{
			// Simple logs the message, Detail adds the source and stack trace, and Lousy also
			// walks every inner exception; any other value logs nothing.
			switch (exceptionWarningLevel)
			{
				case ExceptionWarningLevel.Simple:
					LogExceptionSimple(e, catelog);
					break;
				case ExceptionWarningLevel.Detail:
					LogExceptionDetail(e, catelog);
					break;
				case ExceptionWarningLevel.Lousy:
					LogExceptionLousy(e, catelog);
					break;
				default:
					break;
			}
		}

		public static void LogException(SocketException se, string catelog)
		{
			// The enum's zero value turns socket exception logging off entirely.
			if (exceptionWarningLevel == 0)
				return;

			// Each code is written in hex and decimal, e.g. 10061 becomes "0x274D(10061)".
			WriteLog(MsgLevel.Error, "ErrorCode:0x" + se.ErrorCode.ToString("X") + "(" + se.ErrorCode.ToString() + ")", catelog);
			WriteLog(MsgLevel.Error, "NativeErrorCode:0x" + se.NativeErrorCode.ToString("X") + "(" + se.NativeErrorCode.ToString() + ")", catelog);
			WriteLog(MsgLevel.Error, "SocketErrorCode:0x" + se.SocketErrorCode.ToString("X") + "(" + se.SocketErrorCode.ToString() + ")", catelog);
			// The cast selects the Exception overload; without it, this call would pick this
			// method again and recurse.
			LogException((Exception)se, catelog);
		}

		public static void WriteLog(MsgLevel level, string msg, string catelog)
		{
			char[] delimiterChars = { '.' };

			// 使用命名空間隔開 class 名稱
			string[] words = catelog.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
			WriteLog(level, words[words.Length-1] + ": " + msg);
		}

		// 等級、呼叫的 class 的 type、log 訊息字串
		// 在同檔案套附加不清除地寫入。
		public static void WriteLog(MsgLevel level, string msg)
		{
			// 加入 level 與時間戳記
			msg = ((int)level).ToString() + DateTime.Now.ToString(" (yyyy/MM/dd HH:mm:ss) ") + msg;

			// Nothing is written until GetInstance has created the singleton.
			if (instance == null)
				return;

			if (logForm != null)
			{
				logForm.AppendMessage(msg);
			}

			// 將 log 訊息寫至檔案
			if (fileStream != null)
			{
				// Substring(2) drops the level digit and the space after it, so file lines begin
				// with the timestamp.
				Byte[] info = Encoding.UTF8.GetBytes(msg.Substring(2));
				// Written synchronously: a BeginWrite on this stream waits for the previous write's
				// pool thread, so callers on pool threads starved each other's socket completions.
				lock (fileStream)
					OnFileWriteComplete(info);
			}
		}

		public static void LogTotalTick(int totalTick, string objectName)
		{
			WriteLog(MsgLevel.Debug, "** Use " + totalTick.ToString() + " ms to load " + objectName);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// disposing true closes the window and the file; false, from the finalizer, only sets the
		/// flag.
		/// </summary>
		public void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (logForm != null)
						logForm.Dispose();

					if (fileStream != null)
						fileStream.Close();
				}
			}
			disposed = true;
		}

		// 以彈跳視窗的型式顯示
		public void LogToMessageWindow(Form parentForm)
		{
			if (logForm != null)
				return;

			try
			{
				// Blocks the calling thread in 100 ms steps until the parent form is shown, so
				// this must not run on the thread that has to show the parent.
				while (!parentForm.Visible)
					Thread.Sleep(100);

				logForm = new SelnoviaLogMessageForm();

				Screen theScreen = Screen.AllScreens[0];
				// With several screens, the window goes on the screen that does not hold the
				// parent's top-left corner: the second screen if the parent is on the first,
				// otherwise the first.
				if (Screen.AllScreens.Length > 1)
				{
					if (Screen.AllScreens[0].Bounds.Contains(parentForm.Location))
						theScreen = Screen.AllScreens[1];
					else
						theScreen = Screen.AllScreens[0];
				}
				// Centres the form in the work area; e.g. a work area at X 1920 that is 1920 wide,
				// with a 600-wide form, gives X = 1920 + 660 = 2580.
				Point newLocation = new Point(theScreen.WorkingArea.X + (theScreen.WorkingArea.Width - logForm.Width) / 2, theScreen.WorkingArea.Y + (theScreen.WorkingArea.Height - logForm.Height) / 2);

				logForm.FormClosing += new FormClosingEventHandler(OnLogFormClosing);
				logForm.Show();
				logForm.Location = newLocation;
				logForm.WindowState = FormWindowState.Maximized;

				Thread.Sleep(100);
				parentForm.Focus();
			}
			catch (Exception e)
			{
				// On failure, the half-built form is discarded so that a later call can try again.
				if (logForm != null)
					logForm.Dispose();
				logForm = null;
				LogException(e, ToString());
			}
		}

		public void CloseLogMessageWindow()
		{
			if (logForm != null)
				logForm.Close();
		}

		// 以檔名的型式顯示
		public void LogToFile(string name)
		{
			// Asking for the same file name again, compared without case, keeps the current
			// stream.
			if(fileStream != null && String.Compare(fileName, name, true) == 0)
				return;

			try
			{
				if (fileStream != null)
					fileStream.Close();

				fileName = name;
				// Append mode keeps earlier log content and creates the file if it is missing.
				fileStream = new FileStream(fileName, FileMode.Append);
			}
			catch (Exception e)
			{
				// Cleared so that WriteLog skips the file; the error below then reaches only the
				// window.
				fileStream = null;
				WriteLog(MsgLevel.Error, "Open Log file failed.", ToString());
				LogException(e, ToString());
			}
		}

		public void CloseLogFile()
		{
			if (fileStream != null)
			{
				// For threads race, do NOT use Stream.Close(). When calling Stream.Close(), Stream.EndWrite() will be 
				// invoked automatically and cause exceptions.
				FileStream t = fileStream;
				// The field is cleared before closing, so new WriteLog calls stop starting writes
				// on this stream.
				fileStream = null;					
 				t.Close();
			}
		}

		private static void LogExceptionSimple(Exception e, string catelog)
		{
			WriteLog(MsgLevel.Error, e.Message, catelog);
		}

		private static void LogExceptionDetail(Exception e, string catelog)
		{
			LogExceptionSimple(e, catelog);
			WriteLog(MsgLevel.Error, "Source: " + e.Source, catelog);
			WriteLog(MsgLevel.Error, "StackTrace: " + e.StackTrace, catelog);
		}

		private static void LogExceptionLousy(Exception e, string catelog)
		{
			LogExceptionDetail(e, catelog);
			if (e.InnerException != null)
			{
				WriteLog(MsgLevel.Error, "InnerException: ", catelog);
				// Recurses until an exception has no inner exception, logging each level with its
				// source and stack trace.
				LogExceptionLousy(e.InnerException, catelog);
			}
		}

		private static void OnFileWriteComplete(byte[] info)
		{
			try
			{
				// Writes the line and appends CRLF. Errors, such as those from a stream
				// already closed, are ignored.
				fileStream.Write(info, 0, info.Length);
				fileStream.WriteByte((byte)'\r');
				fileStream.WriteByte((byte)'\n');
			}
			catch (Exception)
			{
				// we can do nothing here
			}
		}

		// Log Window關掉時要處理一些事情
		private void OnLogFormClosing(object sender, EventArgs e)
		{
			// Clears the field so that WriteLog stops sending to the closed window and
			// LogToMessageWindow can open a new one.
			logForm.Dispose();
			logForm = null;
		}
	}

	/// <summary>
	/// Form with a list box that shows log lines in a colour chosen by their level digit. Lines
	/// arrive from any thread through AppendMessage and are marshalled to the UI thread. When Auto
	/// Clean is on, the list is trimmed to a chosen count.
	/// </summary>
	public class SelnoviaLogMessageForm : SelnoviaFormBase
	{

		protected static SelnoviaDataNode m_LanguageDataNode;
		protected static SelnoviaDataNode m_LayoutDataNode;
		protected static SelnoviaDataNode m_ResourceDataNode;
		private Color[] color;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox ListBox1;
		private System.Windows.Forms.CheckBox cbAutoScroll;
		private System.Windows.Forms.CheckBox cbAutoClean;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.GroupBox groupBox1;

		public SelnoviaLogMessageForm()
		{
			InitializeComponent();
			LoadDataNode("SelnoviaLogMessageForm");

			// Indexed by the level digit at the start of each line; a single digit 0–9 always
			// falls inside these eleven entries.
			color = new Color[]{Color.Black, Color.Black, Color.Green, Color.DarkBlue, 
								Color.Brown,  Color.Red,  Color.DarkGray,  Color.Yellow, 
								Color.Aqua, Color.Cyan,  Color.Pink};

			// 先更新兩次, 以免直接 show 時 numeric control 的數字會空白
			NumericRefresh();
		}

		public override SelnoviaDataNode LanguageDataNode
		{
			get
			{
				return m_LanguageDataNode;
			}
			set
			{
				m_LanguageDataNode = value;
			}
		}

		public override SelnoviaDataNode LayoutDataNode
		{
			get
			{
				return m_LayoutDataNode;
			}
			set
			{
				m_LayoutDataNode = value;
			}
		}

		public override SelnoviaDataNode ResourceDataNode
		{
			get
			{
				return m_ResourceDataNode;
			}
			set
			{
				m_ResourceDataNode = value;
			}
		}

		public void AppendMessage(String text)
		{
			HandleAppendLogMessage(this, new StringEventArgs(text));
		}

		protected virtual void HandleAppendLogMessage(object sender, StringEventArgs e)
		{
			// 跨執行緒取代低等級的訊息
			if (ListBox1.InvokeRequired)
			{
				// BeginInvoke queues the same call on the list box's UI thread and returns without
				// waiting.
				ListBox1.BeginInvoke(new StringEventHandler(HandleAppendLogMessage), new object[] { sender, e });
				return;
			}

			// 動態修改 listbox 內容開始
			int level;
			// A first character that is not a digit counts as level 0.
			if (!int.TryParse(e.StringValue.Substring(0, 1), out level))
				level = 0;
			if (level >= 3)
				// Do not show messages of level 3 and above
				return;

			ListBox1.BeginUpdate();
			ListBox1.Items.Add(e.StringValue);

			// 判斷 scroll bar 是否要設定至最底端
			if (cbAutoScroll.Checked)
				ListBox1.SelectedIndex = this.ListBox1.Items.Count - 1;
			// 描述自動刪除的 auto delete
			if (cbAutoClean.Checked)
			{
				// Removes the oldest rows until the count is at most the Maximum Lines value (10
				// to 1000, 500 by default).
				while (ListBox1.Items.Count > numericUpDown1.Value)
					ListBox1.Items.RemoveAt(0);
			}

			ListBox1.EndUpdate();
			// 結束動態修改 listbox 內容
		}

		private void SelnoviaLogMessageForm_Resize(object sender, EventArgs e)
		{
			// Keeps the list box 20 px from the right edge and 45 px from the bottom as the form
			// resizes.
			ListBox1.Width = this.Width - ListBox1.Left - 20;
			ListBox1.Height = this.Height - ListBox1.Top - 45;
		}

		private void ListBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
			//繪製背景
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index < 0)
				return;

			// 開始繪製文字
			string msg = (string)ListBox1.Items[e.Index];
			int level;
			if (!int.TryParse(msg.Substring(0, 1), out level))
				level = 0;

			// The line is drawn without its level digit and the following space.
			msg = msg.Substring(2);
			using (SolidBrush brush = new SolidBrush(color[level]))
				e.Graphics.DrawString(msg, ListBox1.Font, brush, e.Bounds);
		}

		private void ListBox1_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			String msg = (String)ListBox1.Items[e.Index];
			// Height and width are measured on the line as drawn, without its prefix; the widest
			// line so far sets the horizontal scroll extent.
            msg = msg.Substring(2);
			SizeF size = e.Graphics.MeasureString(msg, ListBox1.Font);
			e.ItemHeight = (int)size.Height;
			e.ItemWidth = (int)size.Width;
			if (e.ItemWidth > ListBox1.HorizontalExtent)
				ListBox1.HorizontalExtent = e.ItemWidth;
		}

		private void NumericRefresh()
		{
			numericUpDown1.UpButton();
			numericUpDown1.DownButton();
			numericUpDown1.Refresh();
		}

		/// <summary> 
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OwnerDrawVariable makes the list box call MeasureItem and DrawItem for every row.
		/// </summary>
		private void InitializeComponent()
		{
			this.ListBox1 = new System.Windows.Forms.ListBox();
			this.cbAutoScroll = new System.Windows.Forms.CheckBox();
			this.cbAutoClean = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ListBox1
			// 			
			this.ListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.ListBox1.FormattingEnabled = true;
			this.ListBox1.HorizontalScrollbar = true;
			this.ListBox1.ItemHeight = 12;
			this.ListBox1.Location = new System.Drawing.Point(12, 58);
			this.ListBox1.Name = "ListBox1";
			this.ListBox1.Size = new System.Drawing.Size(587, 316);
			this.ListBox1.TabIndex = 0;
			this.ListBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBox1_DrawItem);
			this.ListBox1.MeasureItem += new MeasureItemEventHandler(this.ListBox1_MeasureItem);
			// 
			// cbAutoScroll
			// 
			this.cbAutoScroll.AutoSize = true;
			this.cbAutoScroll.Checked = true;
			this.cbAutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAutoScroll.Location = new System.Drawing.Point(12, 20);
			this.cbAutoScroll.Name = "cbAutoScroll";
			this.cbAutoScroll.Size = new System.Drawing.Size(77, 16);
			this.cbAutoScroll.TabIndex = 1;
			this.cbAutoScroll.Text = "Auto Scroll";
			this.cbAutoScroll.UseVisualStyleBackColor = true;
			// 
			// cbAutoClean
			// 			
			this.cbAutoClean.AutoSize = true;
			this.cbAutoClean.Checked = true;
			this.cbAutoClean.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAutoClean.Location = new System.Drawing.Point(6, 21);
			this.cbAutoClean.Name = "cbAutoClean";
			this.cbAutoClean.Size = new System.Drawing.Size(77, 16);
			this.cbAutoClean.TabIndex = 2;
			this.cbAutoClean.Text = "Auto Clean";
			this.cbAutoClean.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(89, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(81, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "Maximum Lines";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(176, 18);
			this.numericUpDown1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDown1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(84, 22);
			this.numericUpDown1.TabIndex = 4;
			this.numericUpDown1.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.numericUpDown1);
			this.groupBox1.Controls.Add(this.cbAutoClean);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(95, -2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(275, 54);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// SelnoviaLogMessageForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(611, 385);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cbAutoScroll);
			this.Controls.Add(this.ListBox1);
			this.Name = "SelnoviaLogMessageForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SelnoviaLogMessageForm";
			this.Resize += new System.EventHandler(this.SelnoviaLogMessageForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
