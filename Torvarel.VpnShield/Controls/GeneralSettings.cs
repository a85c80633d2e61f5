/*
 * Shows the product name and version and three auto-start, auto-reconnect and auto-connect
 * checkboxes, each bound to a value in Settings. Initialize, which Activate calls, loads the
 * labels and checkbox states with IsInitialize cleared, so the CheckedChanged handlers ignore
 * these programmatic changes, and then sets the flag. After that, any checkbox change saves all
 * three values on a background task that is awaited with a timeout. The start checkbox also adds
 * or removes a logon task, and the connect checkbox may queue a connection to the selected entry.
 * Deactivate saves the values once more.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Network;
using Torvarel.VpnShield.TaskScheduler;


namespace Torvarel.VpnShield.Controls
{
    public partial class GeneralSettings : BaseSettings, IWorkflowControl, ILocalizeControl
    {
        private TableLayoutPanel _ctrLayout;
        private CheckBox _ctrCheckBoxStartAuto;
        private CheckBox _ctrCheckBoxReconnectAuto;
        private CheckBox _ctrCheckBoxConnectAuto;
        private PictureBox _ctrPictureLogo;
        private Label _ctrLabelProductName;
        private Label _ctrLabelProductVersion;
        private ContactUsLink _ctrContactUsLink;
        private CompanyLink _ctrCompanyLink;
        /// <summary>
        /// Guard flag: while false, CheckedChanged handlers return at once and
        /// SaveAdditionalSettings does nothing.
        /// </summary>
        private bool _isInitialize;
        #region Constructors

        public GeneralSettings()
        {
            // Must run before Localize, which writes Text on checkboxes created here.
            InitializeComponent();
            ((ILocalizeControl)this).Localize();
        }

        #endregion Constructors



        void ILocalizeControl.Localize()
        {
            _ctrCheckBoxStartAuto.Text = Strings.StartAutomatically;
            _ctrCheckBoxReconnectAuto.Text = Strings.ReconnectAutomatically;
            _ctrCheckBoxConnectAuto.Text = Strings.ConnectAutomatically;
            }

        #region IWorkflowControl Interface

        public bool IsInitialize { get => _isInitialize; set => _isInitialize = value; }

        public void Initialize()
        {
            // Cleared first because setting Checked in InitUi raises CheckedChanged, which would
            // otherwise save settings in the middle of loading.
            IsInitialize = false;

            InitUi();

            IsInitialize = true;
        }

        public void Activate()
        {
            Initialize();
        }



        public void Deactivate()
        {
            SaveAdditionalSettings();
        }



        public void DoAction(string action)
        {
        }

        #endregion IWorkflowControl Interface

        private void InitUi()
        {
            _ctrLabelProductName.Text = VsApplication.ProductShortName;
            // With Version 3.7.1, the label reads Strings.Version followed by "3.7", because the
            // build and revision parts are dropped.
            _ctrLabelProductVersion.Text = string.Format(CultureInfo.InvariantCulture, "{0} {1}.{2}", Strings.Version, VsApplication.Version.Major, VsApplication.Version.Minor);
            _ctrCheckBoxStartAuto.Checked = Settings.StartAutomatically;
            _ctrCheckBoxConnectAuto.Checked = Settings.ConnectAutomatically;
            _ctrCheckBoxReconnectAuto.Checked = Settings.ReconnectAutomatically;
        }

        private void SaveAdditionalSettings()
        {
            // Before the first Initialize, the checkboxes still hold their designer state
            // (unchecked), so saving now would write false for all three settings.
            if (IsInitialize)
            {
                try
                {
                    this.ToggleLoading(true);
                    // The lambda reads the checkboxes from a thread-pool thread while the UI
                    // thread blocks in Wait below.
                    var task = Task.Factory.StartNew(() =>
                    {
                        Settings.StartAutomatically = _ctrCheckBoxStartAuto.Checked;
                        Settings.ReconnectAutomatically = _ctrCheckBoxReconnectAuto.Checked;
                        Settings.ConnectAutomatically = _ctrCheckBoxConnectAuto.Checked;
                        Settings.Save();
                    });
                    // An exception thrown in the task comes out of Wait as an AggregateException,
                    // caught below. If the timeout elapses, Wait returns false, and the task keeps
                    // running without being disposed.
                    if (task.Wait(Settings.WaitToTaskTimeout))
                    {
                        task.Dispose();
                    }
                }
                catch (VsException ex)
                {
                    State.HandleException(ex);
                }
                catch (AggregateException ex)
                {
                    State.HandleException(ex);
                }
                finally
                {
                    this.ToggleLoading(false);
                }

            }
        }

        #region UI Event Handlers

        private void OnCheckBoxStartAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsInitialize)
                return;

            // Settings are persisted before the logon task is changed, so a failure in the logon
            // step does not lose the saved checkbox values.
            SaveAdditionalSettings();

            try
            {
                this.ToggleLoading(true);
                var task = Task.Factory.StartNew(() =>
                {
                    // Add or Remove follows the checkbox state, and using disposes the task object
                    // afterwards.
                    using (var logonTask = new ApplicationLogOnTask())
                    {
                        if (_ctrCheckBoxStartAuto.Checked)
                        {
                            logonTask.Add();
                        }
                        else
                        {
                            logonTask.Remove();
                        }
                    }
                });
                if (task.Wait(Settings.WaitToTaskTimeout))
                {
                    task.Dispose();
                }

            }
            catch (VsException ex)
            {
                State.HandleException(ex);
            }
            catch (AggregateException ex)
            {
                State.HandleException(ex);
            }
            finally
            {
                this.ToggleLoading(false);
            }
        }

        private void OnCheckBoxReconnectAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsInitialize)
                return;

            SaveAdditionalSettings();
        }

        /// <summary>
        /// Turning automatic connect on while on an insecure network connects the selected entry.
        /// </summary>
        private void OnCheckBoxConnectAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsInitialize)
                return;

            SaveAdditionalSettings();

            var entry = Data.SelectedEntry;
            // The connection is started only when the option is being turned on, an entry is
            // selected, a network is available, and Data reports that network as not securable.
            if (_ctrCheckBoxConnectAuto.Checked && entry != null && Data.IsNetworkAvailable && !Data.IsNetworkSecurable)
            {
                // The connection runs on the thread pool without being waited on, so the handler
                // returns at once; the boxed entry Id arrives as state.
                ThreadPool.QueueUserWorkItem(TryConnectEntryCallback, entry.Id);
            }
        }
        #endregion UI Event Handlers

        private void TryConnectEntryCallback(object state)
        {
            try
            {
                // The cast unboxes the Guid queued by OnCheckBoxConnectAuto_CheckedChanged; only a
                // VsException is handled here.
                DataManager.TryConnectEntry((Guid)state, 0, 1000);
            }
            catch (VsException ex)
            {
                State.HandleException(ex);
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent leaves components null, so the check skips it; the child
            // controls are disposed through base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose


    }
}
