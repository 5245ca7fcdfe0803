using System.ComponentModel;
using System.Windows.Forms;

namespace NETvalidator
{
    /// <summary>
    /// Modeless about box opened from the Help menu.
    /// </summary>
    public class FormAbout : Form
    {
        private IContainer components;
        private Label label1;

        /// <summary>
        /// Releases the designer-created components before the base form disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "N(i)ETvalidator\nValidates XML files against the XML Schema (XSD) files of a folder tree.";
            // 
            // FormAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 50);
            this.Controls.Add(this.label1);
            this.Name = "FormAbout";
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public FormAbout()
        {
            InitializeComponent();
        }
    }
}
