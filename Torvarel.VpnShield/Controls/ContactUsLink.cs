/*
 * Shows one link label whose text comes from a localized template and opens a modal contact dialog
 * on click. The constructor builds the label first, then Localize fills its text and narrows the
 * clickable range to the inserted support phrase.
 */
using System;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// Label with a link that opens the contact support dialog.
    /// </summary>
    public class ContactUsLink : UserControl
    {
        private LinkLabel _ctrLinkLabel;
        private System.ComponentModel.IContainer components = null;
        
        public ContactUsLink()
        {
            InitializeComponent();
            Localize();
        }
        
        private void Localize()
        {
            // The support phrase replaces the template's placeholder.
            _ctrLinkLabel.Text = String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ContactUsTpl, Strings.OurSupport);
            
            // Reuses the label's first link instead of adding a new one.
            LinkLabel.Link linkSupport = _ctrLinkLabel.Links[0];
            // For example, "Contact {0}." puts the link at index 8, where the inserted phrase
            // begins.
            linkSupport.Start = Strings.ContactUsTpl.IndexOf('{');
            linkSupport.Length = Strings.OurSupport.Length;
            linkSupport.LinkData = Strings.ContactUsTpl;
        }
        
        private void OnSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var contactUsDlg = new ContactUsDialog())
            {
                // The containing form owns the dialog, and the using block disposes it after it
                // closes.
                contactUsDlg.ShowDialog(this.FindForm());
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose, and only if it was
            // created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._ctrLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // _ctrLinkLabel
            // 
            this._ctrLinkLabel.AutoSize = true;
            this._ctrLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this._ctrLinkLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._ctrLinkLabel.Location = new System.Drawing.Point(0, 0);
            this._ctrLinkLabel.Margin = new System.Windows.Forms.Padding(0);
            this._ctrLinkLabel.Name = "_ctrLinkLabel";
            this._ctrLinkLabel.Size = new System.Drawing.Size(23, 13);
            this._ctrLinkLabel.TabIndex = 8;
            this._ctrLinkLabel.TabStop = true;
            this._ctrLinkLabel.Text = "link";
            this._ctrLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ctrLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSupport_LinkClicked);
            // 
            // ContactUsLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._ctrLinkLabel);
            this.Name = "ContactUsLink";
            this.Size = new System.Drawing.Size(269, 16);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
