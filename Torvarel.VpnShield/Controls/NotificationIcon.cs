/*
 * Keeps a system tray icon in step with the network, the selected VPN entry and the connection
 * state. The constructor subscribes handlers to watcher and service events, and each handler goes
 * through UpdateIconSafe, which moves onto the UI thread and then swaps the icon and hint and, for
 * a new message, shows a balloon tip. While any entry is connecting, a 700 ms timer alternates two
 * icons. Services are resolved lazily from VsServicesLocator and cached in fields. Dispose
 * detaches the same handlers and disposes the timer, icon and menu.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using WinForms = System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using Torvarel.VpnShield.Properties;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Controls
{
    [ToolboxItem(true)]
    public partial class NotificationIcon : WinForms.Control
    {
        #region Constants

        /// <summary>
        /// GetNotifyIconAlias reads these values, and only CriticalIssue, VpnStateConnected and
        /// VpnStateDisconnected change its result; the other values fall through to the choice
        /// driven by the data service.
        /// </summary>
        enum NotificationType
        {
            Subscribe,
            LogIn,
            LogOut,

            NetworkState = 10,
            VpnSelect = 20,
            VpnStateConnected = 21,
            VpnStateDisconnected = 22,

            CriticalIssue = 90
        }

        #endregion
        #region Fields

        private ISettingsService _svcSettings;
        private IAppStateService _svcAppState;
        private IDataService _svcData;
        private IDataManagerService _svcDataManager;
        private ITorvarelApiService _svcTorvarelApi;

        /// <summary>
        /// Tick counter for the connecting animation: even values show the secure-ready icon and
        /// odd values the connected icon, and it is reset to 0 when nothing is connecting.
        /// </summary>
        private int _iconProcessingUpdaterState;
        private Timer _iconProcessingTimer;

        private MainForm _parentForm;

        #endregion

        #region Ctor

        public NotificationIcon(MainForm form)
        {
            ParentForm = form;

            InitializeComponent();

            Localize();

            // The handle lets service threads hand their updates to the UI thread.
            CreateHandle();

            // Events are subscribed and the timer started only when the data service resolves;
            // otherwise no icon is ever assigned.
            if (Data != null)
            {
                // No balloon text is passed, so this only sets the first icon and hint.
                UpdateIconSafe(NotificationType.Subscribe);

                _iconProcessingUpdaterState = 0;
                // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its
                // handler goes through Invoke.
                _iconProcessingTimer = new Timer(700d);
                _iconProcessingTimer.Elapsed += OnPerformUpdateIconProcessing;
                _iconProcessingTimer.Start();

                VsServicesLocator.GetService<IVpnWatcherService>().OnStateChanged += OnVpnState_Changed;

                VsServicesLocator.GetService<IWlanWatcherService>().OnLanStateChanged += OnLanState_Changed;
                VsServicesLocator.GetService<IWlanWatcherService>().OnWlanStateChanged += OnWlanState_Changed;


                DataManager.OnBeginWorkAction += OnBeginWorkAction;
                DataManager.OnEndWorkAction += OnEndWorkAction;

                TorvarelApi.OnUserLogOut += OnUserLogOut;
                TorvarelApi.OnSubscribeLoaded += OnSubscribe_Changed;

                State.OnAppCriticalIssue += OnAppCriticalIssue;
                State.OnSubscribeExpired += OnSubscribe_Changed;

                Settings.OnPropertyChanged += OnSettings_PropertyChanged;
            }
        }

        /// <summary>
        /// Detaches the handlers the constructor attached, so the services stop holding this
        /// control after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VsServicesLocator.GetService<IVpnWatcherService>().OnStateChanged -= OnVpnState_Changed;

                VsServicesLocator.GetService<IWlanWatcherService>().OnLanStateChanged -= OnLanState_Changed;
                VsServicesLocator.GetService<IWlanWatcherService>().OnWlanStateChanged -= OnWlanState_Changed;


                DataManager.OnBeginWorkAction -= OnBeginWorkAction;
                DataManager.OnEndWorkAction -= OnEndWorkAction;

                TorvarelApi.OnUserLogOut -= OnUserLogOut;
                TorvarelApi.OnSubscribeLoaded -= OnSubscribe_Changed;

                State.OnAppCriticalIssue -= OnAppCriticalIssue;
                State.OnSubscribeExpired -= OnSubscribe_Changed;

                Settings.OnPropertyChanged -= OnSettings_PropertyChanged;

                _iconProcessingTimer?.Stop();

                // A using block on a null reference does nothing, so this disposes the timer only
                // when it was created.
                using (_iconProcessingTimer) { }
                _iconProcessingTimer = null;

                // The icon is disposed before the reference is cleared, because each assigned icon
                // is a clone that nothing else holds.
                using (_ctrNotifyIcon.Icon) { }
                _ctrNotifyIcon.Icon = null;

                using (_ctrNotifyIcon.ContextMenuStrip) { }
                _ctrNotifyIcon.ContextMenuStrip = null;

                // Mono's NotifyIcon does not join the container it is given, so it is disposed here.
                _ctrNotifyIcon.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Properties

        /// <summary>
        /// The first read resolves the service from the locator and stores it, and later reads
        /// reuse the field; the four properties below do the same.
        /// </summary>
        private IDataService Data { get { return _svcData ?? (_svcData = VsServicesLocator.GetService<IDataService>()); } }

        private IDataManagerService DataManager { get { return _svcDataManager ?? (_svcDataManager = VsServicesLocator.GetService<IDataManagerService>()); } }

        private ISettingsService Settings { get { return _svcSettings ?? (_svcSettings = VsServicesLocator.GetService<ISettingsService>()); } }

        private IAppStateService State { get { return _svcAppState ?? (_svcAppState = VsServicesLocator.GetService<IAppStateService>()); } }

        private ITorvarelApiService TorvarelApi { get { return _svcTorvarelApi ?? (_svcTorvarelApi = VsServicesLocator.GetService<ITorvarelApiService>()); } }

        public MainForm ParentForm { get { return _parentForm; } set { _parentForm = value; } }

        #endregion

        #region Private Methods

        private void Localize()
        {
            _ctrNotifyIcon.BalloonTipText = Strings.Info;
            _ctrNotifyIcon.BalloonTipTitle = "VPN Shield";
        }

        /// <summary>
        /// Invoke is synchronous, so a service thread waits until the UI thread has finished the
        /// update; it relies on the handle created in the constructor.
        /// </summary>
        private void UpdateIconSafe(NotificationType type, string toolTipText = null)
        {
            Action action = () =>
            {
                UpdateIcon(_ctrNotifyIcon, GetNotifyIconAlias(type), toolTipText, WinForms.ToolTipIcon.Info);
            };

            if (InvokeRequired) Invoke(action); else action();
        }

        private void UpdateIcon(WinForms.NotifyIcon notifyIcon, string iconAlias, string toolTipText, WinForms.ToolTipIcon toolTipIcon)
        {
            try
            {
                // The previous icon is disposed before the new clone replaces it.
                using (notifyIcon.Icon) { }
                notifyIcon.Icon = GetNotifyIcon(iconAlias);
                // The hint is rebuilt on every update and trimmed, since NotifyIcon.Text accepts
                // at most 63 characters.
                notifyIcon.Text = FormatNotifyText(GetNotifyText(), "hint");

                // No balloon is shown when IsNotValid holds for the text, when the text matches
                // the last one shown, or while the context menu is open, so a repeated network
                // event shows its message only once.
                if (toolTipText.IsNotValid() || object.Equals(notifyIcon.Tag, toolTipText) || (notifyIcon.ContextMenuStrip != null && notifyIcon.ContextMenuStrip.Visible)) return;

                notifyIcon.ShowBalloonTip(0);
                // Tag keeps the unshortened text, both for the duplicate check above and for the
                // click handler.
                notifyIcon.Tag = toolTipText;

                toolTipText = FormatNotifyText(toolTipText, "tooltip");

                notifyIcon.BalloonTipIcon = toolTipIcon;
                // The leading newline puts the message on its own line below the balloon title.
                notifyIcon.BalloonTipText = string.Format(CultureInfo.InvariantCulture, "{0}{1}", Environment.NewLine, toolTipText);
                notifyIcon.ShowBalloonTip(3000);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed update leaves the tray as it
                // was.
                VsLogger.Error("NotificationIcon.UpdateIcon {0}", ex);
            }
        }

        private System.Drawing.Icon GetNotifyIcon(string iconAlias)
        {
            // The resource name is the alias followed by the size from GetOptimalIconSize; the
            // clone is the object the tray holds and later disposes.
            ICloneable icon = Properties.Resources.ResourceManager.GetObject(string.Format(CultureInfo.InvariantCulture, "{0}{1}", iconAlias, NativeMethods.GetOptimalIconSize())) as ICloneable;
            return icon.Clone() as System.Drawing.Icon;
        }

        /// <summary>
        /// The icon of the state: an issue, a connected VPN, no VPN to use, or a VPN ready on a
        /// secure or an insecure network.
        /// </summary>
        private string GetNotifyIconAlias(NotificationType type)
        {
            if (type == NotificationType.CriticalIssue)
                return "IcoAppIssue";

            // A connect event always shows the connected icon, and any other type except a
            // disconnect also shows it while some entry still has a ConnectionHandle.
            if (type == NotificationType.VpnStateConnected || (type != NotificationType.VpnStateDisconnected && Data.Entries.Exists(item => item.ConnectionHandle != null)))
                return "IcoAppConnected";

            if (Data.SelectedEntry == null)
                return "IcoAppNoSubscription";

            return Data.IsNetworkSecurable ? "IcoAppReadySecure" : "IcoAppReadyUnsecure";
        }

        /// <summary>
        /// The hint: the network and the state of the selected entry.
        /// </summary>
        private string GetNotifyText()
        {
            string network;
            if (!Data.IsNetworkAvailable)
                network = Strings.NetworkNa;
            else if (Data.Network == null)
                network = Strings.LanNetwork;
            else
                network = string.Format(CultureInfo.InvariantCulture, Strings.WlanLabelTpl, Data.Network.Name);

            // Example: on WLAN "Home", secure, with entry "A" connected, the result is the
            // WlanLabelTpl text for Home, " - ", WlanSecureNetwork, a newline, then
            // EntryConnectedTpl filled with A.
            var entry = Data.SelectedEntry;
            string vpn;
            // With no entry selected, NoSubscription is shown only for a session that is not using
            // a custom VPN; every other case shows NoVpnConfigured.
            if (entry == null)
                vpn = Settings.HasSession && !Settings.UseCustomVpn ? Strings.NoSubscription : Strings.NoVpnConfigured;
            else if (entry.ConnectionHandle != null)
                vpn = string.Format(CultureInfo.InvariantCulture, Strings.EntryConnectedTpl, entry.Name);
            else
                vpn = string.Format(CultureInfo.InvariantCulture, Strings.EntryReadyTpl, entry.Name);

            // The security label applies only to an available wireless network; a wired or
            // unavailable network gets none.
            var security = Data.IsNetworkAvailable && Data.Network != null
                ? (Data.IsNetworkSecurable ? Strings.WlanSecureNetwork : Strings.WlanNotSecureNetwork)
                : null;

            return security == null
                ? string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", network, Environment.NewLine, vpn)
                : string.Format(CultureInfo.InvariantCulture, "{0} - {1}{2}{3}", network, security, Environment.NewLine, vpn);
        }

        private string FormatNotifyText(string message, string format)
        {
            // A hint of 64 or more characters becomes its first 60 plus "...", 63 in all; a
            // tooltip of 224 or more keeps its first 220 inside the template; other texts pass
            // through unchanged.
            if (format == "hint" && message.Length >= 64)
            {
                message = string.Format(CultureInfo.InvariantCulture, "{0}...", message.Substring(0, 60));
            }
            else if (format == "tooltip" && message.Length >= 224)
            {
                message =  string.Format(CultureInfo.InvariantCulture, Strings.ClickToViewFullMessageTpl, Environment.NewLine, message.Substring(0, 220));
            }
            return message;
        }

        /// <summary>
        /// A new menu is built on every click, and the previous one is disposed first, so each menu
        /// reflects the current state.
        /// </summary>
        private void ShowContextMenu()
        {
            using (_ctrNotifyIcon.ContextMenuStrip) { }
            _ctrNotifyIcon.ContextMenuStrip = null;
            
            var contextMenu = new NotificationIconContextMenu(ParentForm);
            _ctrNotifyIcon.ContextMenuStrip = contextMenu;
            contextMenu.UpdateMenu();
            contextMenu.ShowMenu();
        }

        #endregion
        #region Events Handlers: Forms | Events | Timers

        private void OnAppCriticalIssue(object sender, GenericEventArgs<VsException> args)
        {
            UpdateIconSafe(NotificationType.CriticalIssue, args.Value.GetFormatedMessage());
        }

        private void OnBeginWorkAction(object sender, WorkActionEventArgs args)
        {
            UpdateIconSafe(NotificationType.VpnSelect);
        }

        private void OnEndWorkAction(object sender, WorkActionEventArgs args)
        {
            UpdateIconSafe(NotificationType.VpnSelect);
        }


        /// <summary>
        /// Log-out, subscription and selection events pass no text, so they refresh the icon and
        /// hint without a balloon.
        /// </summary>
        private void OnUserLogOut(object sender, GenericEventArgs<string> args)
        {
            UpdateIconSafe(NotificationType.LogOut);
        }

        private void OnSubscribe_Changed(object sender, GenericEventArgs<Subscription> args)
        {
            UpdateIconSafe(NotificationType.Subscribe);
        }

        private void OnLanState_Changed(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs args)
        {
            // The new hint is passed as balloon text, so the balloon appears only when it differs
            // from the last one shown.
            UpdateIconSafe(NotificationType.NetworkState, GetNotifyText());
        }

        private void OnWlanState_Changed(object sender, WlanConnectionStateChangedArgs args)
        {
            UpdateIconSafe(NotificationType.NetworkState, GetNotifyText());
        }

        private void OnVpnState_Changed(object sender, VpnConnectionStateChangedArgs args)
        {
            if (args.State == VpnState.Connected)
            {
                UpdateIconSafe(NotificationType.VpnStateConnected, string.Format(CultureInfo.InvariantCulture, Strings.EntryConnectedTpl, args.Entry.Name));
            }
            else if (args.State == VpnState.Disconnected)
            {
                UpdateIconSafe(NotificationType.VpnStateDisconnected, string.Format(CultureInfo.InvariantCulture, Strings.EntryDisconnectedTpl, args.Entry.Name));
            }
        }

        private void OnSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "UseCustomVpnProfile" || args.PropertyName == "CustomVpnProfileId")
            {
                UpdateIconSafe(NotificationType.VpnSelect);
            }
        }


        void OnNotifyIcon_MouseClick(object sender, WinForms.MouseEventArgs args)
        {
            // A left click while holding only Control or only Alt opens the main form; every other
            // click, including a plain left click, opens the menu.
            if (args.Button == WinForms.MouseButtons.Left && (WinForms.Control.ModifierKeys == WinForms.Keys.Control || WinForms.Control.ModifierKeys == WinForms.Keys.Alt))
            {
                ParentForm.Show(-1);
            }
            else
            {
                ShowContextMenu();
            }
        }

        void OnNotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Tag holds the full text of the last balloon, before FormatNotifyText shortened it.
            string text = (_ctrNotifyIcon.Tag ?? string.Empty).ToString();

            // Only messages that FormatNotifyText shortens open a message box on click, since
            // shorter ones already fit in the balloon.
            if (text.IsValid() && text.Length >= 224)
            {
                WinForms.MessageBox.Show(ParentForm, text, _ctrNotifyIcon.BalloonTipTitle, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
            }
        }

        private void OnPerformUpdateIconProcessing(object sender, ElapsedEventArgs args)
        {
            // While the machine is suspended, ticks are ignored and the counter keeps its value.
            if (State.IsMachineSuspend) return;

            Action action = () =>
            {
                if (!DataManager.ProcessingEntries.HasConnecting)
                {
                    _iconProcessingUpdaterState = 0;
                    return;
                }

                System.Drawing.Icon icon = null;
                // Tracing from 0: the first tick shows secure-ready and sets 1, the next shows
                // connected and sets 2, so each icon lasts 700 ms and a cycle takes 1.4 s.
                if (_iconProcessingUpdaterState++ % 2 == 0)
                {
                    icon = GetNotifyIcon("IcoAppReadySecure");
                }
                else
                {
                    icon = GetNotifyIcon("IcoAppConnected");
                }
                // GetNotifyIcon already returns a clone, which replaces the old tray icon; the old
                // one is disposed, as in UpdateIcon.
                using (_ctrNotifyIcon.Icon) { }
                _ctrNotifyIcon.Icon = icon;
            };

            if (InvokeRequired) Invoke(action); else action();
        }

        #endregion

	}
}
