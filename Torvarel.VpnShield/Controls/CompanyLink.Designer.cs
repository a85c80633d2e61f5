namespace Torvarel.VpnShield.Controls
{
    partial class CompanyLink
    {
        private System.Windows.Forms.LinkLabel _ctrLinkCompany;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._ctrLinkCompany = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // _ctrLinkCompany
            // 
            this._ctrLinkCompany.AutoSize = true;
            this._ctrLinkCompany.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrLinkCompany.Location = new System.Drawing.Point(0, 0);
            this._ctrLinkCompany.Margin = new System.Windows.Forms.Padding(0);
            this._ctrLinkCompany.Name = "_ctrLinkCompany";
            this._ctrLinkCompany.Size = new System.Drawing.Size(23, 13);
            this._ctrLinkCompany.TabIndex = 31;
            this._ctrLinkCompany.TabStop = true;
            this._ctrLinkCompany.Text = "link";
            this._ctrLinkCompany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ctrLinkCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkCompany_LinkClicked);
            // 
            // CompanyLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._ctrLinkCompany);
            this.Name = "CompanyLink";
            this.Size = new System.Drawing.Size(307, 16);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
