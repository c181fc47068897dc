/*
 * Declares a dialog with no controls, only a fixed client size and a title. Its constructor just
 * runs InitializeComponent, and Dispose releases the designer container when one exists.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
namespace ElteRa
{
    /// <summary>
    /// Summary description for SimpleModemLineTest.
    /// </summary>
    public class SimpleModemLineTest : System.Windows.Forms.Form
    {
        public SimpleModemLineTest()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not during finalization,
            // and the base Form then releases its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 313);
            this.Name = "SimpleModemLineTest";
            this.Text = "SimpleModemLineTest";
            this.ResumeLayout(false);

        }

        private IContainer components;
    }
}
