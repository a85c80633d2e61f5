namespace Torvarel.VpnShield.Controls
{
    partial class GeneralSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
            this._ctrCheckBoxStartAuto = new System.Windows.Forms.CheckBox();
            this._ctrCheckBoxReconnectAuto = new System.Windows.Forms.CheckBox();
            this._ctrCheckBoxConnectAuto = new System.Windows.Forms.CheckBox();
            this._ctrPictureLogo = new System.Windows.Forms.PictureBox();
            this._ctrLabelProductName = new System.Windows.Forms.Label();
            this._ctrLabelProductVersion = new System.Windows.Forms.Label();
            this._ctrContactUsLink = new Torvarel.VpnShield.Controls.ContactUsLink();
            this._ctrCompanyLink = new Torvarel.VpnShield.Controls.CompanyLink();
            this._ctrLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ctrPictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // _ctrLayout
            // 
            this._ctrLayout.ColumnCount = 2;
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.21008F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.78992F));
            this._ctrLayout.Controls.Add(this._ctrCheckBoxStartAuto, 1, 1);
            this._ctrLayout.Controls.Add(this._ctrCheckBoxReconnectAuto, 1, 2);
            this._ctrLayout.Controls.Add(this._ctrCheckBoxConnectAuto, 1, 3);
            this._ctrLayout.Controls.Add(this._ctrPictureLogo, 0, 1);
            this._ctrLayout.Controls.Add(this._ctrLabelProductName, 0, 5);
            this._ctrLayout.Controls.Add(this._ctrLabelProductVersion, 0, 6);
            this._ctrLayout.Controls.Add(this._ctrContactUsLink, 0, 9);
            this._ctrLayout.Controls.Add(this._ctrCompanyLink, 0, 8);
            this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrLayout.Location = new System.Drawing.Point(0, 0);
            this._ctrLayout.Name = "_ctrLayout";
            this._ctrLayout.RowCount = 10;
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._ctrLayout.Size = new System.Drawing.Size(470, 216);
            this._ctrLayout.TabIndex = 0;
            // 
            // _ctrCheckBoxStartAuto
            // 
            this._ctrCheckBoxStartAuto.AutoSize = true;
            this._ctrCheckBoxStartAuto.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrCheckBoxStartAuto.Location = new System.Drawing.Point(121, 23);
            this._ctrCheckBoxStartAuto.Name = "_ctrCheckBoxStartAuto";
            this._ctrCheckBoxStartAuto.Size = new System.Drawing.Size(206, 17);
            this._ctrCheckBoxStartAuto.TabIndex = 0;
            this._ctrCheckBoxStartAuto.Text = "Start VPN Shield automatically at login";
            this._ctrCheckBoxStartAuto.UseVisualStyleBackColor = true;
            this._ctrCheckBoxStartAuto.CheckedChanged += new System.EventHandler(this.OnCheckBoxStartAuto_CheckedChanged);
            // 
            // _ctrCheckBoxReconnectAuto
            // 
            this._ctrCheckBoxReconnectAuto.AutoSize = true;
            this._ctrCheckBoxReconnectAuto.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrCheckBoxReconnectAuto.Location = new System.Drawing.Point(121, 46);
            this._ctrCheckBoxReconnectAuto.Name = "_ctrCheckBoxReconnectAuto";
            this._ctrCheckBoxReconnectAuto.Size = new System.Drawing.Size(259, 17);
            this._ctrCheckBoxReconnectAuto.TabIndex = 1;
            this._ctrCheckBoxReconnectAuto.Text = "Reconnect automatically if connection is dropped";
            this._ctrCheckBoxReconnectAuto.UseVisualStyleBackColor = true;
            this._ctrCheckBoxReconnectAuto.CheckedChanged += new System.EventHandler(this.OnCheckBoxReconnectAuto_CheckedChanged);
            // 
            // _ctrCheckBoxConnectAuto
            // 
            this._ctrCheckBoxConnectAuto.AutoSize = true;
            this._ctrCheckBoxConnectAuto.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrCheckBoxConnectAuto.Location = new System.Drawing.Point(121, 69);
            this._ctrCheckBoxConnectAuto.Name = "_ctrCheckBoxConnectAuto";
            this._ctrCheckBoxConnectAuto.Size = new System.Drawing.Size(258, 17);
            this._ctrCheckBoxConnectAuto.TabIndex = 2;
            this._ctrCheckBoxConnectAuto.Text = "Connect automatically on insecure WiFi networks";
            this._ctrCheckBoxConnectAuto.UseVisualStyleBackColor = true;
            this._ctrCheckBoxConnectAuto.CheckedChanged += new System.EventHandler(this.OnCheckBoxConnectAuto_CheckedChanged);
            // 
            // _ctrPictureLogo
            // 
            this._ctrPictureLogo.BackgroundImage = global::Torvarel.VpnShield.Properties.Resources.ImgAppIcon128;
            this._ctrPictureLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this._ctrPictureLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrPictureLogo.Location = new System.Drawing.Point(3, 23);
            this._ctrPictureLogo.Name = "_ctrPictureLogo";
            this._ctrLayout.SetRowSpan(this._ctrPictureLogo, 4);
            this._ctrPictureLogo.Size = new System.Drawing.Size(112, 85);
            this._ctrPictureLogo.TabIndex = 3;
            this._ctrPictureLogo.TabStop = false;
            // 
            // _ctrLabelProductName
            // 
            this._ctrLabelProductName.AutoSize = true;
            this._ctrLabelProductName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrLabelProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._ctrLabelProductName.Location = new System.Drawing.Point(3, 111);
            this._ctrLabelProductName.Name = "_ctrLabelProductName";
            this._ctrLabelProductName.Size = new System.Drawing.Size(112, 22);
            this._ctrLabelProductName.TabIndex = 4;
            this._ctrLabelProductName.Text = "NA";
            this._ctrLabelProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _ctrLabelProductVersion
            // 
            this._ctrLabelProductVersion.AutoSize = true;
            this._ctrLabelProductVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrLabelProductVersion.Location = new System.Drawing.Point(3, 133);
            this._ctrLabelProductVersion.Name = "_ctrLabelProductVersion";
            this._ctrLabelProductVersion.Size = new System.Drawing.Size(112, 22);
            this._ctrLabelProductVersion.TabIndex = 5;
            this._ctrLabelProductVersion.Text = "N/A";
            this._ctrLabelProductVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _ctrContactUsLink
            // 
            this._ctrContactUsLink.BackColor = System.Drawing.Color.Transparent;
            this._ctrLayout.SetColumnSpan(this._ctrContactUsLink, 2);
            this._ctrContactUsLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrContactUsLink.Location = new System.Drawing.Point(3, 197);
            this._ctrContactUsLink.Name = "_ctrContactUsLink";
            this._ctrContactUsLink.Size = new System.Drawing.Size(464, 16);
            this._ctrContactUsLink.TabIndex = 6;
            // 
            // _ctrCompanyLink
            // 
            this._ctrCompanyLink.BackColor = System.Drawing.Color.Transparent;
            this._ctrLayout.SetColumnSpan(this._ctrCompanyLink, 2);
            this._ctrCompanyLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrCompanyLink.Location = new System.Drawing.Point(3, 175);
            this._ctrCompanyLink.Name = "_ctrCompanyLink";
            this._ctrCompanyLink.Size = new System.Drawing.Size(464, 16);
            this._ctrCompanyLink.TabIndex = 7;
            // 
            // GeneralSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ctrLayout);
            this.Name = "GeneralSettings";
            this.Size = new System.Drawing.Size(470, 216);
            this._ctrLayout.ResumeLayout(false);
            this._ctrLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ctrPictureLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
