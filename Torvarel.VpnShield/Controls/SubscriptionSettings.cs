/*
 * A settings panel that shows the account's sign-in state, subscription status and a Windows Store
 * companion app section, and runs sign-in, sign-up, password change and sign-out. Activate calls
 * Initialize, which first builds the store wrapper on a background task bounded by a timeout and
 * then has InitUi set every label and button from Settings, Data and that wrapper. The click
 * handlers open dialogs and then re-run InitUi or Initialize. InitUi writes the first button's Tag
 * and OnButtonFirst_Click reads it, so the two must agree on the values 1 and 2. IsInitialize is
 * false while the controls are being rewritten.
 */
namespace Torvarel.VpnShield.Controls
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Globalization;
  using System.Windows.Forms;
  using System.Threading.Tasks;
  using System.Diagnostics;
  using Common;
  using Common.Models;
  using Common.Tools;

  public class SubscriptionSettings : BaseSettings, IWorkflowControl, ILocalizeControl
  {
    /// <summary>
    /// Left column holds sign-in state and buttons; the group box on the right spans six rows.
    /// </summary>
    private TableLayoutPanel _ctrLayout;
    private GroupBox _ctrGroup;
    private ContactUsLink _ctrContactUsLink;
    private Label _ctrLabelSignInStatus;
    private Label _ctrLabelSignInUser;
    private Button _ctrButtonFirst;
    private Button _ctrButtonSignUp;
    private Button _ctrButtonSignOut;
    private TableLayoutPanel _ctrLayout1;
    private Label _ctrLabelSubscriptionDetails;
    private Button _ctrButtonBuy;
    private Label _ctrLabelSubscriptionHelp2;
    private Label _ctrLabelSubscriptionHelp1;
    private Button _ctrButtonInstallOpen;
    /// <summary>
    /// Stays null until a constructor task finishes within the timeout, then is reused by later
    /// activations unless InitWinStoreApp decides to rebuild it.
    /// </summary>
    private IWinStoreApplicationWrapper _winStoreApp;
    private bool _isInitialize;

    private System.ComponentModel.IContainer components = null;

    public SubscriptionSettings()
    {
      // InitializeComponent must come first, because Localize writes to controls that would still
      // be null before it.
      InitializeComponent();

      ((ILocalizeControl)this).Localize();
    }

    private IWinStoreApplicationWrapper WinStoreApp
    {
      get { return _winStoreApp; }
      set { _winStoreApp = value; }
    }

    /// <summary>
    /// Replaces the designer's English literals with localized strings; the Na placeholders last
    /// until InitUi writes the real values.
    /// </summary>
    void ILocalizeControl.Localize()
    {
      _ctrGroup.Text = Strings.ServiceSubscription;

      _ctrButtonBuy.Text = Strings.BuySubscription;

      _ctrButtonSignUp.Text = Strings.SignUp;
      _ctrButtonSignOut.Text = Strings.SignOut;
      _ctrLabelSubscriptionDetails.Text = Strings.Na;
      _ctrLabelSignInStatus.Text = Strings.Na;
      _ctrLabelSignInUser.Text = Strings.Na;
      _ctrButtonFirst.Text = Strings.Na;
    }

    public bool IsInitialize
    {
      get { return _isInitialize; }
      set { _isInitialize = value; }
    }

    public void Initialize()
    {
      // IsInitialize stays false until both steps finish; if either throws it remains false.
      IsInitialize = false;

      InitWinStoreApp();

      InitUi();

      IsInitialize = true;
    }

    public void Activate()
    {
      // Each activation reruns the full Initialize, so the session state and the store wrapper are
      // checked again every time the panel is shown.
      Initialize();
    }

    public void Deactivate()
    {
    }

    public void DoAction(string action)
    {
      // The action string must match exactly, including its spelling; any other value is ignored.
      if (action == "show-sig-in-dialog")
      {
        // This goes through the button's Tag, so when a session exists the action opens the
        // password dialog instead of sign-in.
        OnButtonFirst_Click(_ctrButtonFirst, EventArgs.Empty);
      }
    }

    private void InitWinStoreApp()
    {
      // The wrapper is rebuilt when none exists yet, or when the store app can be installed but
      // its assembly failed to load, so each activation retries the load.
      if (WinStoreApp == null || (WinStoreApp.CanInstall && !WinStoreApp.IsAssemblyLoaded))
      {
        try
        {
          this.ToggleLoading(true);

          // The constructor runs on a pool thread, so the UI thread blocks for at most the timeout
          // instead of for however long the load takes.
          var task = Task.Factory.StartNew<IWinStoreApplicationWrapper>(() => new WinStoreApplicationWrapper());
          // Wait returns after the timeout even when the constructor is still running; the
          // wrapper is then left unset, and the next activation tries again.
          if (task.Wait(Settings.WaitToTaskTimeout))
          {
            WinStoreApp = task.Result;
            task.Dispose();
          }
        }
        catch (VsException e)
        {
          // An exception thrown inside the task reaches Wait wrapped in an AggregateException,
          // which the next catch handles; this one takes a VsException raised outside that
          // wrapping.
          State.HandleException(e);
        }
        catch (AggregateException e)
        {
          State.HandleException(e);
        }
        finally
        {
          // Runs on success, on timeout and on a caught exception, so the loading state is always
          // cleared.
          this.ToggleLoading(false);
        }
      }
    }

    private void InitUi()
    {
      if (Settings.HasSession)
      {
        // This default stays when the account has no subscription; it is replaced only when
        // Data.HasSubscribe is true.
        _ctrLabelSubscriptionDetails.Text = Strings.NoSubscription;

        if (Data.HasSubscribe)
        {
          // This replaces the default only for accounts with a subscription, showing the end date
          // label built by the product.
          _ctrLabelSubscriptionDetails.Text = Data.GetSubscribeProduct().GetSubscribedUntilFormLabel();
        }

        _ctrLabelSignInStatus.Text = Strings.Signed;
        _ctrLabelSignInUser.Text = Settings.AccLogin;

        _ctrButtonFirst.Text = Strings.ChangePassword;
        // The Tag selects the click branch in OnButtonFirst_Click: 1 opens password change, 2
        // opens sign-in. Any other value makes the button do nothing.
        _ctrButtonFirst.Tag = 1;

        _ctrButtonSignUp.Visible = false;

        _ctrButtonSignOut.Visible = true;
      }
      else
      {
        _ctrLabelSubscriptionDetails.Text = Strings.PleaseSignIn;

        _ctrLabelSignInStatus.Text = Strings.NotSigned;
        _ctrLabelSignInUser.Text = string.Empty;

        _ctrButtonFirst.Text = Strings.SignIn;
        _ctrButtonFirst.Tag = 2;

        _ctrButtonSignUp.Visible = true;

        _ctrButtonSignOut.Visible = false;
      }

      // WinStoreApp is still null here if the constructor task did not finish within the
      // timeout or threw; the store section then stays hidden.
      if (WinStoreApp != null && WinStoreApp.CanInstall)
      {
        if (!WinStoreApp.IsAssemblyLoaded)
        {
            // The {0} placeholder receives the store app name below; the invariant culture keeps
            // the formatting independent of the user's locale.
            const string text = "Couldn't load reference to Windows Store applications. \r\nPlease try open \"{0}\" application later.";

            _ctrButtonInstallOpen.Visible = false;

            _ctrLabelSubscriptionHelp1.Visible = true;
            _ctrLabelSubscriptionHelp1.ForeColor = Color.DarkRed;
            _ctrLabelSubscriptionHelp1.Text = string.Format(CultureInfo.InvariantCulture, text, "VPN Shield Subscription");

            _ctrButtonBuy.Visible = false;
            _ctrLabelSubscriptionHelp2.Visible = false;
        }
        else
        {
          _ctrButtonBuy.Visible = false;
          _ctrLabelSubscriptionHelp2.Visible = false;
          _ctrButtonInstallOpen.Visible = true;
          // A previous failed load may have turned this label DarkRed; resetting makes it inherit
          // its color again.
          _ctrLabelSubscriptionHelp1.ResetForeColor();

          if (WinStoreApp.IsInstalled)
          {
            _ctrButtonInstallOpen.Text = Strings.OpenVpnShieldSubscription;

            _ctrLabelSubscriptionHelp1.Text = Strings.OpenVpnShieldSubscriptionDescription;
          }
          else
          {
            _ctrButtonInstallOpen.Text = Strings.InstallVpnShieldSubscription;

            _ctrLabelSubscriptionHelp1.Text = Strings.InstallVpnShieldSubscriptionDescription;
          }
        }
      }
      else
      {
        // Only the install button and the first help label are hidden here; the buy button and
        // second help label keep their current visibility.
        _ctrButtonInstallOpen.Visible = false;
        _ctrLabelSubscriptionHelp1.Visible = false;
      }
    }

    private void OnButtonFirst_Click(object sender, EventArgs e)
    {
      // Equals compares the boxed Tag by value, so the int set in InitUi matches here; == on
      // object would compare references.
      if (Equals(_ctrButtonFirst.Tag, 1))
      {
        using (var form = new ChangePasswordDialog())
        {
          // The dialog is owned by the containing form, and the panel is not refreshed afterwards
          // because a password change leaves the session as it is.
          form.ShowDialog(this.FindForm());
        }
      }
      else if (Equals(_ctrButtonFirst.Tag, 2))
      {
        using (var form = new SignInDialog())
        {
          if (form.ShowDialog(this) == DialogResult.OK)
          {
            // IsInitialize is false while InitUi rewrites the controls and is set back to true
            // afterwards, matching Initialize.
            IsInitialize = false;

            // Only InitUi runs, so the store wrapper is not rebuilt after signing in.
            InitUi();

            IsInitialize = true;
          }
        }
      }
    }

    private void OnButtonSignUp_Click(object sender, EventArgs e)
    {
      using (var form = new SignUpDialog())
      {
        // As with sign-in, a cancelled dialog leaves the panel untouched.
        if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
        {
          IsInitialize = false;

          InitUi();

          IsInitialize = true;
        }
      }
    }

    private void OnButtonSignOut_Click(object sender, EventArgs e)
    {
      // Logout fills this through its ref parameter; the lambda captures the local, so the write
      // happens on the task's thread.
      string message = null;

      try
      {
        this.ToggleLoading(true);

        using (var task = Task.Factory.StartNew(() => TorvarelApi.Logout(ref message)))
        {
          // Logout may still be running when the timeout ends; message is then still null, so no
          // error box is shown.
          task.Wait(Settings.WaitToServerResponseTimeout);
        }

        // Initialize runs even if the logout timed out, so the panel reflects whatever session
        // state Settings reports at that moment.
        Initialize();
      }
      finally
      {
        this.ToggleLoading(false);
      }

      // The message box is shown after ToggleLoading(false) so the loading state is cleared before
      // the modal box blocks.
      if (message != null)
      {
        MessageBox.Show(this, message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void OnButtonInstallOpen_Click(object sender, EventArgs e)
    {
        // InitUi makes this button visible only when WinStoreApp is non-null, can install and has
        // its assembly loaded.
        WinStoreApp.Launch();
    }

    private void OnButtonBuy_Click(object sender, EventArgs e)
    {
      // The Process returned by Start is disposed at once; this releases only its handle and
      // leaves the browser running.
      using (Process.Start("http://www.product-site.example/"))
      { }
    }

    protected override void Dispose(bool disposing)
    {
      // components is never assigned in this class, so this branch does nothing here and only
      // base.Dispose runs.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The outer table has a fixed 130-pixel left column and a right column that takes the rest.
    /// Its 216-pixel height leaves 216 − (5×26 + 22) = 64 pixels for the percent row 4, which
    /// pushes sign-out and the contact link to the bottom. The group box spans rows 0 to 5 on the
    /// right. The inner table's percent row 5 pushes the buy button to its bottom.
    /// </summary>
    private void InitializeComponent()
    {
      _ctrLayout = new System.Windows.Forms.TableLayoutPanel();
      _ctrGroup = new System.Windows.Forms.GroupBox();
      _ctrLayout1 = new System.Windows.Forms.TableLayoutPanel();
      _ctrLabelSubscriptionHelp2 = new System.Windows.Forms.Label();
      _ctrLabelSubscriptionDetails = new System.Windows.Forms.Label();
      _ctrButtonBuy = new System.Windows.Forms.Button();
      _ctrLabelSubscriptionHelp1 = new System.Windows.Forms.Label();
      _ctrButtonInstallOpen = new System.Windows.Forms.Button();
      _ctrContactUsLink = new Torvarel.VpnShield.Controls.ContactUsLink();
      _ctrLabelSignInStatus = new System.Windows.Forms.Label();
      _ctrLabelSignInUser = new System.Windows.Forms.Label();
      _ctrButtonFirst = new System.Windows.Forms.Button();
      _ctrButtonSignUp = new System.Windows.Forms.Button();
      _ctrButtonSignOut = new System.Windows.Forms.Button();
      _ctrLayout.SuspendLayout();
      _ctrGroup.SuspendLayout();
      _ctrLayout1.SuspendLayout();
      this.SuspendLayout();
      // 
      // _ctrLayout
      // 
      _ctrLayout.ColumnCount = 2;
      _ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
      _ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ctrLayout.Controls.Add(_ctrGroup, 1, 0);
      _ctrLayout.Controls.Add(_ctrContactUsLink, 0, 6);
      _ctrLayout.Controls.Add(_ctrLabelSignInStatus, 0, 0);
      _ctrLayout.Controls.Add(_ctrLabelSignInUser, 0, 1);
      _ctrLayout.Controls.Add(_ctrButtonFirst, 0, 2);
      _ctrLayout.Controls.Add(_ctrButtonSignUp, 0, 3);
      _ctrLayout.Controls.Add(_ctrButtonSignOut, 0, 5);
      _ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrLayout.Location = new System.Drawing.Point(0, 0);
      _ctrLayout.Name = "_ctrLayout";
      _ctrLayout.RowCount = 7;
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      _ctrLayout.Size = new System.Drawing.Size(470, 216);
      _ctrLayout.TabIndex = 0;
      // 
      // _ctrGroup
      // 
      _ctrGroup.Controls.Add(_ctrLayout1);
      _ctrGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrGroup.Location = new System.Drawing.Point(133, 3);
      _ctrGroup.Name = "_ctrGroup";
      _ctrLayout.SetRowSpan(_ctrGroup, 6);
      _ctrGroup.Size = new System.Drawing.Size(334, 188);
      _ctrGroup.TabIndex = 0;
      _ctrGroup.TabStop = false;
      _ctrGroup.Text = "Service Subscription";
      // 
      // _ctrLayout1
      // 
      _ctrLayout1.ColumnCount = 1;
      _ctrLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ctrLayout1.Controls.Add(_ctrLabelSubscriptionHelp2, 0, 5);
      _ctrLayout1.Controls.Add(_ctrLabelSubscriptionDetails, 0, 0);
      _ctrLayout1.Controls.Add(_ctrButtonBuy, 0, 6);
      _ctrLayout1.Controls.Add(_ctrLabelSubscriptionHelp1, 0, 2);
      _ctrLayout1.Controls.Add(_ctrButtonInstallOpen, 0, 4);
      _ctrLayout1.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrLayout1.Location = new System.Drawing.Point(3, 16);
      _ctrLayout1.Name = "_ctrLayout1";
      _ctrLayout1.RowCount = 7;
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ctrLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
      _ctrLayout1.Size = new System.Drawing.Size(328, 169);
      _ctrLayout1.TabIndex = 0;
      // 
      // _ctrLabelSubscriptionHelp2
      // 
      _ctrLabelSubscriptionHelp2.AutoSize = true;
      _ctrLabelSubscriptionHelp2.Dock = System.Windows.Forms.DockStyle.Bottom;
      _ctrLabelSubscriptionHelp2.ForeColor = System.Drawing.Color.DarkRed;
      _ctrLabelSubscriptionHelp2.Location = new System.Drawing.Point(3, 117);
      _ctrLabelSubscriptionHelp2.Name = "_ctrLabelSubscriptionHelp2";
      _ctrLabelSubscriptionHelp2.Size = new System.Drawing.Size(322, 26);
      _ctrLabelSubscriptionHelp2.TabIndex = 3;
      _ctrLabelSubscriptionHelp2.Text = "Use iOS/OS X or Android version to buy or extend your subscription. Click \"Buy sub" +
    "scription\" button to get more details.";
      // 
      // _ctrLabelSubscriptionDetails
      // 
      _ctrLabelSubscriptionDetails.AutoSize = true;
      _ctrLabelSubscriptionDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrLabelSubscriptionDetails.Location = new System.Drawing.Point(3, 0);
      _ctrLabelSubscriptionDetails.Name = "_ctrLabelSubscriptionDetails";
      _ctrLabelSubscriptionDetails.Size = new System.Drawing.Size(322, 26);
      _ctrLabelSubscriptionDetails.TabIndex = 0;
      _ctrLabelSubscriptionDetails.Text = "N/A";
      _ctrLabelSubscriptionDetails.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _ctrButtonBuy
      // 
      _ctrButtonBuy.Dock = System.Windows.Forms.DockStyle.Right;
      _ctrButtonBuy.Location = new System.Drawing.Point(200, 145);
      _ctrButtonBuy.Margin = new System.Windows.Forms.Padding(2);
      _ctrButtonBuy.Name = "_ctrButtonBuy";
      _ctrButtonBuy.Size = new System.Drawing.Size(126, 22);
      _ctrButtonBuy.TabIndex = 1;
      _ctrButtonBuy.Text = "Buy subscription";
      _ctrButtonBuy.UseVisualStyleBackColor = true;
      _ctrButtonBuy.Click += new System.EventHandler(OnButtonBuy_Click);
      // 
      // _ctrLabelSubscriptionHelp1
      // 
      _ctrLabelSubscriptionHelp1.AutoSize = true;
      _ctrLabelSubscriptionHelp1.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrLabelSubscriptionHelp1.Location = new System.Drawing.Point(3, 31);
      _ctrLabelSubscriptionHelp1.Name = "_ctrLabelSubscriptionHelp1";
      _ctrLabelSubscriptionHelp1.Size = new System.Drawing.Size(322, 26);
      _ctrLabelSubscriptionHelp1.TabIndex = 4;
      _ctrLabelSubscriptionHelp1.Text = "N/A";
      _ctrLabelSubscriptionHelp1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _ctrButtonInstallOpen
      // 
      _ctrButtonInstallOpen.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrButtonInstallOpen.Location = new System.Drawing.Point(20, 64);
      _ctrButtonInstallOpen.Margin = new System.Windows.Forms.Padding(20, 2, 20, 2);
      _ctrButtonInstallOpen.Name = "_ctrButtonInstallOpen";
      _ctrButtonInstallOpen.Size = new System.Drawing.Size(288, 22);
      _ctrButtonInstallOpen.TabIndex = 5;
      _ctrButtonInstallOpen.Text = "N/A";
      _ctrButtonInstallOpen.UseVisualStyleBackColor = true;
      _ctrButtonInstallOpen.Click += new System.EventHandler(OnButtonInstallOpen_Click);
      // 
      // _ctrContactUsLink
      // 
      _ctrContactUsLink.BackColor = System.Drawing.Color.Transparent;
      _ctrLayout.SetColumnSpan(_ctrContactUsLink, 2);
      _ctrContactUsLink.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrContactUsLink.Location = new System.Drawing.Point(3, 197);
      _ctrContactUsLink.Name = "_ctrContactUsLink";
      _ctrContactUsLink.Size = new System.Drawing.Size(464, 16);
      _ctrContactUsLink.TabIndex = 1;
      // 
      // _ctrLabelSignInStatus
      // 
      _ctrLabelSignInStatus.AutoSize = true;
      _ctrLabelSignInStatus.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrLabelSignInStatus.Location = new System.Drawing.Point(3, 0);
      _ctrLabelSignInStatus.Name = "_ctrLabelSignInStatus";
      _ctrLabelSignInStatus.Size = new System.Drawing.Size(124, 26);
      _ctrLabelSignInStatus.TabIndex = 2;
      _ctrLabelSignInStatus.Text = "N/A";
      _ctrLabelSignInStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // _ctrLabelSignInUser
      // 
      _ctrLabelSignInUser.AutoSize = true;
      _ctrLabelSignInUser.Dock = System.Windows.Forms.DockStyle.Top;
      _ctrLabelSignInUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      _ctrLabelSignInUser.Location = new System.Drawing.Point(3, 26);
      _ctrLabelSignInUser.Name = "_ctrLabelSignInUser";
      _ctrLabelSignInUser.Size = new System.Drawing.Size(124, 13);
      _ctrLabelSignInUser.TabIndex = 3;
      _ctrLabelSignInUser.Text = "N/A";
      _ctrLabelSignInUser.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // _ctrButtonFirst
      // 
      _ctrButtonFirst.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrButtonFirst.Location = new System.Drawing.Point(2, 54);
      _ctrButtonFirst.Margin = new System.Windows.Forms.Padding(2);
      _ctrButtonFirst.Name = "_ctrButtonFirst";
      _ctrButtonFirst.Size = new System.Drawing.Size(126, 22);
      _ctrButtonFirst.TabIndex = 4;
      _ctrButtonFirst.Text = "N/A";
      _ctrButtonFirst.UseVisualStyleBackColor = true;
      _ctrButtonFirst.Click += new System.EventHandler(OnButtonFirst_Click);
      // 
      // _ctrButtonSignUp
      // 
      _ctrButtonSignUp.Dock = System.Windows.Forms.DockStyle.Fill;
      _ctrButtonSignUp.Location = new System.Drawing.Point(2, 80);
      _ctrButtonSignUp.Margin = new System.Windows.Forms.Padding(2);
      _ctrButtonSignUp.Name = "_ctrButtonSignUp";
      _ctrButtonSignUp.Size = new System.Drawing.Size(126, 22);
      _ctrButtonSignUp.TabIndex = 5;
      _ctrButtonSignUp.Text = "Sign Up";
      _ctrButtonSignUp.UseVisualStyleBackColor = true;
      _ctrButtonSignUp.Click += new System.EventHandler(OnButtonSignUp_Click);
      // 
      // _ctrButtonSignOut
      // 
      _ctrButtonSignOut.Dock = System.Windows.Forms.DockStyle.Top;
      _ctrButtonSignOut.Location = new System.Drawing.Point(2, 170);
      _ctrButtonSignOut.Margin = new System.Windows.Forms.Padding(2);
      _ctrButtonSignOut.Name = "_ctrButtonSignOut";
      _ctrButtonSignOut.Size = new System.Drawing.Size(126, 22);
      _ctrButtonSignOut.TabIndex = 6;
      _ctrButtonSignOut.Text = "Sign Out";
      _ctrButtonSignOut.UseVisualStyleBackColor = true;
      _ctrButtonSignOut.Click += new System.EventHandler(OnButtonSignOut_Click);
      // 
      // SubscriptionSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_ctrLayout);
      this.Name = "SubscriptionSettings";
      this.Size = new System.Drawing.Size(470, 216);
      _ctrLayout.ResumeLayout(false);
      _ctrLayout.PerformLayout();
      _ctrGroup.ResumeLayout(false);
      _ctrLayout1.ResumeLayout(false);
      _ctrLayout1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
