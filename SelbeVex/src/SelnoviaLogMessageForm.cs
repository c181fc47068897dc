using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaLogMessageForm : SelnoviaFormBase
	{
		#region members

		protected static SelnoviaDataNode	m_LanguageDataNode;
		protected static SelnoviaDataNode	m_LayoutDataNode;
		protected static SelnoviaDataNode	m_ResourceDataNode;

		private System.Drawing.Color[] color;

		#endregion

		#region constructors and destructor

		public SelnoviaLogMessageForm()
		{
			InitializeComponent();
			LoadDataNode("SelnoviaLogMessageForm");

			// init color
			color = new System.Drawing.Color[]
				{
					System.Drawing.Color.Black,
					System.Drawing.Color.Black,
					System.Drawing.Color.Green,
					System.Drawing.Color.DarkBlue,
					System.Drawing.Color.Brown,
					System.Drawing.Color.Red,
					System.Drawing.Color.DarkGray,
					System.Drawing.Color.Yellow,
					System.Drawing.Color.Aqua,
					System.Drawing.Color.Cyan,
					System.Drawing.Color.Pink
				};
			NumericRefresh();
		}

		#endregion

		#region properties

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

		#endregion

		#region methods

		public void AppendMessage(string text)
		{
			HandleAppendLogMessage(this, new StringEventArgs(text));
		}

		protected virtual void HandleAppendLogMessage(object sender, StringEventArgs e)
		{
			if (ListBox1.InvokeRequired)
			{
				ListBox1.BeginInvoke(new StringEventHandler(HandleAppendLogMessage), 
					new object[]{sender, e});
				return;
			}

			int msgLevel;
			if (!int.TryParse(e.StringValue.Substring(0, 1), out msgLevel))
				msgLevel = 0;

			if (msgLevel >= 3)
				return;

			ListBox1.BeginUpdate();
			ListBox1.Items.Add(e.StringValue);

			if (cbAutoScroll.Checked)
			{
				ListBox1.SelectedIndex = ListBox1.Items.Count - 1;
			}

			if (cbAutoClean.Checked)
			{
				while (ListBox1.Items.Count > numericUpDown1.Value)
				{
					ListBox1.Items.RemoveAt(0);
				}
			}

			ListBox1.EndUpdate();
		}

		private void SelnoviaLogMessageForm_Resize(object sender, EventArgs e)
		{
			ListBox1.Width = this.Width - ListBox1.Left - 20;
			ListBox1.Height = this.Height - ListBox1.Top - 45;
		}

		private void ListBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			if (e.Index < 0)
				return;

			string msg = ListBox1.Items[e.Index] as string;
			int msgLevel;
			if (!int.TryParse(msg.Substring(0, 1), out msgLevel))
				msgLevel = 0;

			msg = msg.Substring(2); //strip Msg type

			using (SolidBrush brush = new SolidBrush(color[msgLevel]))
				e.Graphics.DrawString(msg,
					ListBox1.Font, brush, e.Bounds);
		}

		private void ListBox1_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			string text = ListBox1.Items[e.Index] as string;
			// strip Msg type and keep the real message for display
			text = text.Substring(2);

			SizeF size = e.Graphics.MeasureString(text, ListBox1.Font);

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

		#endregion

		#region Dispose and designer

		//Your Form override dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox ListBox1;
		private System.Windows.Forms.CheckBox cbAutoScroll;
		private System.Windows.Forms.CheckBox cbAutoClean;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.GroupBox groupBox1;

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
			this.ListBox1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.ListBox1_MeasureItem);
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
		#endregion
	}
}
