using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaFormBase.
	/// </summary>
	public class SelnoviaFormBase : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Language DataNode
        /// </summary>
        public virtual SelnoviaDataNode LanguageDataNode {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Layout DataNode
        /// </summary>
        public virtual SelnoviaDataNode LayoutDataNode {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Resource DataNode
        /// </summary>
        public virtual SelnoviaDataNode ResourceDataNode {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Components container
        /// </summary>
        public virtual IContainer Components {
            get { return null; }
        }

        /// <summary>
        /// construct
        /// </summary>
		public SelnoviaFormBase()
		{
		}

        protected void AdjustLocation(Control adjustControl, Control frontControl, LocationOffset attributes, int diff)
		{
			if (diff < 0)
				return;

			switch(attributes)
			{
				case LocationOffset.Right:
					adjustControl.Left = (frontControl.Left + frontControl.Width) + diff;
					break;
				case LocationOffset.Left:
					adjustControl.Left = frontControl.Left - adjustControl.Width - diff;
					break;
				case LocationOffset.Top:
					adjustControl.Top = frontControl.Top - adjustControl.Height - diff;
					break;
				case LocationOffset.Bottom:
					adjustControl.Top = frontControl.Top + frontControl.Height + diff;
					break;
				default:
					break;
			}
		}

        #region Language, Layout and Resource

        protected void LoadDataNode(string key)
        {
            LoadDataNode(key, null, null, null);
        }

        protected void LoadDataNode(string key, ArrayList langIgnoreCtrlNames, ArrayList layoutIgnoreCtrlNames, ArrayList resourceIgnoreCtrlNames)
        {
            if (LanguageDataNode == null) {
                LanguageDataNode = SelnoviaLanguage.GetDataNode(key);
            }
            else {
                SelnoviaDataNode newNode = SelnoviaLanguage.GetDataNode(key);
                newNode.CopyFrom(LanguageDataNode, langIgnoreCtrlNames);
                LanguageDataNode = newNode;
            }

            if (LayoutDataNode == null) {
                LayoutDataNode = SelnoviaLayout.GetDataNode(key);
            }
            else {
                SelnoviaDataNode newNode = SelnoviaLayout.GetDataNode(key);
                newNode.CopyFrom(LayoutDataNode, layoutIgnoreCtrlNames);
                LayoutDataNode = newNode;
            }

            if (ResourceDataNode == null) {
                ResourceDataNode = SelnoviaResource.GetDataNode(key);
            }
            else {
                SelnoviaDataNode newNode = SelnoviaResource.GetDataNode(key);
                newNode.CopyFrom(ResourceDataNode, resourceIgnoreCtrlNames);
                ResourceDataNode = newNode;
            }

            LoadLayout();
        }

        protected void LoadLayout()
        {
            if (LanguageDataNode == null && LayoutDataNode == null) {
                return;
            }

            SuspendLayout();
            if (LanguageDataNode != null) {
                this.Text = LanguageDataNode["Text"].GetString(this.Text);
            }

            if (Controls.Count > 0) {
                foreach (Control ctrl in Controls) {
                    LoadLayout(ctrl, LayoutDataNode, LanguageDataNode);
                }
            }

            ResumeLayout(false);
            PerformLayout();
        }

        protected void LoadLayout(Control c, SelnoviaDataNode layoutDataNode, SelnoviaDataNode languageDataNode)
        {
            SelnoviaDataNode lytNode = null;
            SelnoviaDataNode langNode = null;

            if (layoutDataNode != null) {
                lytNode = layoutDataNode[c.Name];
                c.Height = lytNode["Height"].GetInt32(c.Height);
                c.Width = lytNode["Width"].GetInt32(c.Width);
                c.Top = lytNode["Top"].GetInt32(c.Top);
                c.Left = lytNode["Left"].GetInt32(c.Left);
            }

            if (languageDataNode != null) {
                langNode = languageDataNode[c.Name];
                c.Text = langNode["Text"].GetString(c.Text);
            }

            if (c.GetType() == typeof(ToolBar)) {
                ToolBar tb = c as ToolBar;
                if (tb != null && langNode != null) {
                    foreach (ToolBarButton b in tb.Buttons) {
                        LoadToolBarButton(b, langNode);
                    }
                }
            }
            else if (c.GetType() == typeof(ListView)) {
                ListView   listView = c as ListView;
                if (listView != null && langNode != null) {
                    for (int j = 0; j < listView.Columns.Count; j++) {
                        SelnoviaDataNode xNode = langNode["columnHeader" + j];
                        listView.Columns[j].Text = xNode.GetString(listView.Columns[j].Text);  
                    }
                }
            }
            else if (c.Controls.Count > 0) {
                foreach (Control cc in c.Controls) {
                    if (cc.Controls.Count > 0 || ! string.IsNullOrEmpty(cc.Text)) {
                        LoadLayout(cc, lytNode, langNode);
                    }
                }
            }
        }

        private void LoadToolBarButton(ToolBarButton b, SelnoviaDataNode langNode)
        {
            SelnoviaDataNode bNode = langNode[b.Name];
            b.ToolTipText = bNode.GetString(b.ToolTipText);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "SelnoviaFormBase";
		}
		#endregion
		#endregion
	}
}
