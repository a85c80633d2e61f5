/*
 * Settings window with three tab pages, each holding a workflow control; it also receives text
 * commands sent to it as WM_COPYDATA messages. Construction builds the controls, activates the
 * first tab's control, sends any startup arguments to this window as a command, and then applies
 * localized titles. A user close hides the window instead of closing it; only an application exit
 * call or a Windows shutdown lets it close. Switching tabs deactivates the previous workflow
 * control and activates the new one, and Show can select a tab and hand an action to its control.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Utility;
using Torvarel.VpnShield.Controls;

namespace Torvarel.VpnShield
{
    /// <summary>
    /// Represents the main settings form of the application.
    /// </summary>
    public class MainForm : Form
    {
        private NotificationIcon _ctrNotifyIcon; // Notification Icon for the application
        private IWorkflowControl _prevSelTab;
        private IWorkflowControl _currSelTab;

        private TabControl _ctrTabs;
        private TabPage _ctrTabGeneral;
        private TabPage _ctrTabSubscription;
        private ImageList _ctrImages;
        private TabPage _ctrTabAdvanced;
        private GeneralSettings _ctrGeneral;
        private SubscriptionSettings _ctrSubscription;
        private AdvancedSettings _ctrAdvanced;
        private IContainer components = null;

        #region Construction

        // Default constructor
        public MainForm(params string[] args)
        {
            InitializeComponent();

            Initialize(args);

            Localize();
        }

        #endregion

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // The empty using block disposes the notification icon when it is non-null and
                // does nothing when it was never created.
                using (_ctrNotifyIcon)
                {
                }

                _ctrNotifyIcon = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize form
        /// </summary>
        /// <param name="args">Arguments,</param>
        private void Initialize(string[] args)
        {
             // Called with a null sender so the initially selected tab's control gets activated.
             // On this first run the previous and current control are the same one, so it is
             // deactivated and then activated.
             OnCtrTabs_SelectedIndexChanged(null, EventArgs.Empty);
            // Passing this form's own handle sends the joined arguments to this window, where
            // WndProc executes them.
            if (args.Length > 0)
                MainForm.DoCommand(args, this.Handle);
        }

        /// <summary>
        /// Localize form
        /// </summary>
        private void Localize()
        {
            _ctrTabGeneral.Text = Strings.General;
            _ctrTabSubscription.Text = Strings.Subscription;
            _ctrTabAdvanced.Text = Strings.Advanced;
            this.Text = Strings.ProductName;

        }

        /// <summary>
        /// Raise and focus form window.
        /// </summary>
        /// <param name="hWnd">The handle of form window.</param>
        public static void RaiseForm(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
                return;

            NativeMethods.ShowWindow(hWnd, (int) NativeMethods.ShowStyle.SW_SHOW);
            NativeMethods.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Do console command
        /// </summary>
        /// <param name="args">Command arguments.</param>
        /// <param name="hWnd">The handle of window.</param>
        public static void DoCommand(string[] args, IntPtr hWnd)
        {
            // Without a handle, a top-level window with this exact title is looked up. If none is
            // found, nothing happens.
            if (hWnd == IntPtr.Zero)
                hWnd = NativeMethods.FindWindow(null, "VPN Shield");
            if (hWnd != IntPtr.Zero)
                if (args.Length > 0)
                {
                    string cmd = String.Join(" ", args);
                    NativeMethods.CopyData copyData;
                    copyData.dwData = IntPtr.Zero;
                    // The byte count uses the system default encoding plus one for the terminating
                    // null; for example, "a b" gives 3 + 1 = 4.
                    copyData.cbData = Encoding.Default.GetByteCount(cmd) + 1;
                    copyData.lpData = cmd;
                    NativeMethods.SendMessage(hWnd, NativeMethods.WM_COPYDATA, NativeMethods.WM_VS_CMD, ref copyData);
                }
                else
                    // raise and focus window
                    RaiseForm(hWnd);
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Load event handler
        /// </summary>
        private void On_Load(object sender, EventArgs e)
        {
            // Nothing is created in the designer, and the null check keeps a repeated Load from
            // creating a second icon.
            if (DesignMode || _ctrNotifyIcon != null) return;

            // Create a Notification Icon
            _ctrNotifyIcon = new NotificationIcon(this)
            {
                Name = "_ctrNotifyIcon"
            };
        }

        /// <summary>
        /// FormClosing event handler
        /// </summary>
        private void On_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.WindowsShutDown)
                return;

            // Cancelling and hiding keeps the form and its notification icon alive for later Show
            // calls.
            e.Cancel = true;
            Hide();
        }

        #endregion

        /// <summary>
        /// Windows message handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // handle copy data message.
            if (m.Msg == NativeMethods.WM_COPYDATA && m.WParam.ToInt32() == NativeMethods.WM_VS_CMD)
            {
                // Only WM_COPYDATA messages whose WParam is WM_VS_CMD are read as commands; every
                // other message goes to the base handler.
                NativeMethods.CopyData copyData = (NativeMethods.CopyData) m.GetLParam(typeof (NativeMethods.CopyData));
                if (copyData.lpData.IsValid())
                {
                    VsLogger.Debug("Command accepts: {0}", copyData.lpData);
                    VsServicesLocator.GetService<ICommandService>().Execute(copyData.lpData);
                }
            }
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Restores and raises the window first; a negative tabIndex stops there. Otherwise
        /// tabIndex must be a valid page index.
        /// </summary>
        public void Show(int tabIndex, string action = null)
        {
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            MainForm.RaiseForm(this.Handle);
            if (tabIndex < 0)
                return;
            
            // The action is stored on the page before selection, so the page's control can see it
            // while it is activated.
            _ctrTabs.TabPages[tabIndex].Tag = action;
            // When the index changes, SelectTab raises SelectedIndexChanged, which updates
            // _currSelTab, so DoAction reaches the newly selected control.
            _ctrTabs.SelectTab(tabIndex);
            if (action != null)
                _currSelTab.DoAction(action);
        }

        private void OnCtrTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each page holds its settings control as its first child; `as` gives null if that
            // control is not an IWorkflowControl.
            Control selectedControl = _ctrTabs.SelectedTab.Controls[0];
            // On the first call there is no current control yet, so it is seeded to keep
            // _prevSelTab non-null.
            if (_currSelTab == null)
                _currSelTab = selectedControl as IWorkflowControl;
            _prevSelTab = _currSelTab;
            _currSelTab = selectedControl as IWorkflowControl;
            _prevSelTab.Deactivate();
            _currSelTab.Activate();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The form starts minimized and out of the taskbar; Show reverses both before raising it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this._ctrTabs = new TabControl();
            this._ctrTabGeneral = new TabPage();
            this._ctrGeneral = new GeneralSettings();
            this._ctrTabSubscription = new TabPage();
            this._ctrSubscription = new SubscriptionSettings();
            this._ctrTabAdvanced = new TabPage();
            this._ctrAdvanced = new AdvancedSettings();
            this._ctrImages = new ImageList(this.components);
            this._ctrTabs.SuspendLayout();
            this._ctrTabGeneral.SuspendLayout();
            this._ctrTabSubscription.SuspendLayout();
            this._ctrTabAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ctrTabs
            // 
            this._ctrTabs.Controls.Add(this._ctrTabGeneral);
            this._ctrTabs.Controls.Add(this._ctrTabSubscription);
            this._ctrTabs.Controls.Add(this._ctrTabAdvanced);
            this._ctrTabs.Dock = DockStyle.Fill;
            this._ctrTabs.ImageList = this._ctrImages;
            this._ctrTabs.ItemSize = new Size(58, 36);
            this._ctrTabs.Location = new Point(0, 0);
            this._ctrTabs.Name = "_ctrTabs";
            this._ctrTabs.Padding = new Point(10, 3);
            this._ctrTabs.RightToLeftLayout = true;
            this._ctrTabs.SelectedIndex = 0;
            this._ctrTabs.Size = new Size(484, 266);
            this._ctrTabs.TabIndex = 0;
            this._ctrTabs.SelectedIndexChanged += new EventHandler(this.OnCtrTabs_SelectedIndexChanged);
            // 
            // _ctrTabGeneral
            // 
            this._ctrTabGeneral.Controls.Add(this._ctrGeneral);
            this._ctrTabGeneral.ImageKey = "ImgTabGeneral32.png";
            this._ctrTabGeneral.Location = new Point(4, 40);
            this._ctrTabGeneral.Name = "_ctrTabGeneral";
            this._ctrTabGeneral.Padding = new Padding(3);
            this._ctrTabGeneral.Size = new Size(476, 222);
            this._ctrTabGeneral.TabIndex = 0;
            this._ctrTabGeneral.Text = Strings.General;
            this._ctrTabGeneral.UseVisualStyleBackColor = true;
            // 
            // _ctrGeneral
            // 
            this._ctrGeneral.Dock = DockStyle.Fill;
            this._ctrGeneral.IsInitialize = false;
            this._ctrGeneral.Location = new Point(3, 3);
            this._ctrGeneral.Name = "_ctrGeneral";
            this._ctrGeneral.Size = new Size(470, 216);
            this._ctrGeneral.TabIndex = 0;
            // 
            // _ctrTabSubscription
            // 
            this._ctrTabSubscription.Controls.Add(this._ctrSubscription);
            this._ctrTabSubscription.ImageKey = "ImgTabSubscription32.png";
            this._ctrTabSubscription.Location = new Point(4, 40);
            this._ctrTabSubscription.Name = "_ctrTabSubscription";
            this._ctrTabSubscription.Padding = new Padding(3);
            this._ctrTabSubscription.Size = new Size(476, 222);
            this._ctrTabSubscription.TabIndex = 1;
            this._ctrTabSubscription.Text = Strings.Subscription;
            this._ctrTabSubscription.UseVisualStyleBackColor = true;
            // 
            // _ctrSubscription
            // 
            this._ctrSubscription.Dock = DockStyle.Fill;
            this._ctrSubscription.IsInitialize = false;
            this._ctrSubscription.Location = new Point(3, 3);
            this._ctrSubscription.Name = "_ctrSubscription";
            this._ctrSubscription.Size = new Size(470, 216);
            this._ctrSubscription.TabIndex = 1;
            // 
            // _ctrTabAdvanced
            // 
            this._ctrTabAdvanced.Controls.Add(this._ctrAdvanced);
            this._ctrTabAdvanced.ImageKey = "ImgTabAdvanced32.png";
            this._ctrTabAdvanced.Location = new Point(4, 40);
            this._ctrTabAdvanced.Name = "_ctrTabAdvanced";
            this._ctrTabAdvanced.Padding = new Padding(3);
            this._ctrTabAdvanced.Size = new Size(476, 222);
            this._ctrTabAdvanced.TabIndex = 2;
            this._ctrTabAdvanced.Text = Strings.Advanced;
            this._ctrTabAdvanced.UseVisualStyleBackColor = true;
            // 
            // _ctrAdvanced
            // 
            this._ctrAdvanced.Dock = DockStyle.Fill;
            this._ctrAdvanced.IsInitialize = false;
            this._ctrAdvanced.Location = new Point(3, 3);
            this._ctrAdvanced.Name = "_ctrAdvanced";
            this._ctrAdvanced.Size = new Size(470, 216);
            this._ctrAdvanced.TabIndex = 0;
            // 
            // _ctrImages
            // 
            this._ctrImages.ImageStream = (ImageListStreamer)resources.GetObject("_ctrImages.ImageStream");
            this._ctrImages.TransparentColor = Color.Transparent;
            this._ctrImages.Images.SetKeyName(0, "ImgTabAdvanced32.png");
            this._ctrImages.Images.SetKeyName(1, "ImgTabGeneral32.png");
            this._ctrImages.Images.SetKeyName(2, "ImgTabSubscription32.png");
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 266);
            this.Controls.Add(this._ctrTabs);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Strings.ProductName;
            this.WindowState = FormWindowState.Minimized;
            this.FormClosing += new FormClosingEventHandler(this.On_FormClosing);
            this.Load += new EventHandler(this.On_Load);
            this._ctrTabs.ResumeLayout(false);
            this._ctrTabGeneral.ResumeLayout(false);
            this._ctrTabSubscription.ResumeLayout(false);
            this._ctrTabAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
