namespace Torvarel.VpnShield.Controls
{
    partial class NotificationIcon
    {
        private System.Windows.Forms.NotifyIcon _ctrNotifyIcon;

        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ctrNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // _ctrNotifyIcon
            // 
            this._ctrNotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this._ctrNotifyIcon.BalloonTipText = "Info";
            this._ctrNotifyIcon.BalloonTipTitle = "FullProductName";
            this._ctrNotifyIcon.Visible = true;
            this._ctrNotifyIcon.BalloonTipClicked += new System.EventHandler(this.OnNotifyIcon_BalloonTipClicked);
            this._ctrNotifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnNotifyIcon_MouseClick);
            // 
            // NotificationIcon
            // 
            this.Visible = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
