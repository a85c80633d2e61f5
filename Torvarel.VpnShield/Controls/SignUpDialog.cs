/*
 * Shows a modal sign-up form that collects a user name, a password entered twice and an email,
 * then registers the account through TorvarelApi on a worker task. Typing in the name and password
 * boxes re-runs validation and toggles the Register button, which starts disabled. Enter and
 * Escape pressed in any of the four boxes are routed to the Register and Cancel handlers.
 * Registering shows the loading label and blocks until the task ends or the timeout elapses. On
 * success the form closes with OK; on failure it shows an error message and stays open.
 */
using System;
using System.Windows.Forms;


namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// Dialog to register a new user account.
    /// </summary>
    public class SignUpDialog : BaseDialog
    {
        private TableLayoutPanel _ctrLayout;
        private Label _ctrLabel2;
        private Label _ctrLabel3;
        private Button _ctrButtonRegister;
        private Button _ctrButtonCancel;
        private System.Windows.Forms.TextBox _ctrTextBoxUserName;
        private System.Windows.Forms.TextBox _ctrTextBoxPassword1;
        private System.Windows.Forms.TextBox _ctrTextBoxEmail;
        /// <summary>
        /// _ctrLabel5 captions the email box and _ctrLabel4 the confirm-password box, as Localize
        /// and the layout cells show, so the numbers do not follow row order.
        /// </summary>
        private Label _ctrLabel5;
        private Label _ctrLabel1;
        private Label _ctrLabel4;
        private System.Windows.Forms.TextBox _ctrTextBoxPassword2;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hidden by the designer and made visible only while ToggleLoading wraps a registration
        /// call.
        /// </summary>
        private LoadingLabel _ctrLoadingLabel;
        /// <summary>
        /// These sit in the narrow last column beside the name and password rows; their texts come
        /// from Initialize, not the designer.
        /// </summary>
        private RequiredLabel _ctrReqLabelUserName;
        private RequiredLabel _ctrReqLabelPassword1;
        private RequiredLabel _ctrReqLabelPassword2;
        
        public SignUpDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it needs the required-field labels to exist.
            Initialize();
            // Overwrites the designer texts with localized strings, so it must run after
            // InitializeComponent.
            Localize();
        }
        
        private string UserName
        {
            // Trimmed, so "  bob " is validated and sent as "bob"; passwords are not trimmed.
            get { return (_ctrTextBoxUserName.Text ?? String.Empty).Trim(); }
        }
        
        private string Password1
        {
            get { return _ctrTextBoxPassword1.Text; }
        }
        
        private string Password2
        {
            get { return _ctrTextBoxPassword2.Text; }
        }
        
        /// <summary>
        /// Returned exactly as typed, with no trimming, and passed to Register in that form.
        /// </summary>
        private string Email
        {
            get { return _ctrTextBoxEmail.Text; }
        }
        
        private bool IsValidUserNameAndPasswords
        {
            get
            {
                // Email is not checked here, so an empty or invalid email never disables Register.
                // Password2 must match Password1 exactly, with no trimming.
                return
                    ValidatorHelper.IsValidLogin(UserName) &&
                    ValidatorHelper.IsValidPassword(Password1) &&
                    Password1 == Password2;
            }
        }
        
        private bool IsValidEmail
        {
            get
            {
                return
                    ValidatorHelper.IsValidEmail(Email, required: true);
            }
        }
        
        private void Initialize()
        {
            _ctrReqLabelUserName.SetHint(Strings.EnterUserName, Strings.HintUserName);
            _ctrReqLabelPassword1.SetHint(Strings.EnterPassword, Strings.HintPassword);
            // Both password rows share the same hint text; only their titles differ.
            _ctrReqLabelPassword2.SetHint(Strings.ConfirmPassword, Strings.HintPassword);
        }
        
        private void Localize()
        {
            _ctrLabel1.Text = Strings.NewAccountHelp;
            _ctrLabel2.Text = Strings.UserNameLabel;
            _ctrLabel3.Text = Strings.PasswordLabel;
            _ctrLabel5.Text = Strings.EmailLabel;
            _ctrLabel4.Text = Strings.ConfirmPasswordLabel;
            _ctrButtonRegister.Text = Strings.Register;
            _ctrButtonCancel.Text = Strings.Cancel;
            Text = Strings.SignUp;
        }
        
        /// <summary>
        /// Shared by the user name and both password boxes, so any edit in them re-checks all three
        /// values together.
        /// </summary>
        private void OnTextBox_TextChanged(object sender, EventArgs e)
        {
            // The email box has no TextChanged handler, so only the name and password fields
            // re-evaluate the Register button.
            _ctrButtonRegister.Enabled = IsValidUserNameAndPasswords;
        }
        
        /// <summary>
        /// Shared by all four text boxes, including email, so Enter in the email box also registers
        /// once the other fields are valid.
        /// </summary>
        private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter registers only when the button is enabled, which keeps the validation rule the
            // same as clicking.
            if (e.KeyChar == '\r' && _ctrButtonRegister.Enabled)
            {
                // The click handler is called directly, so the whole registration, including the
                // blocking wait, runs inside the key event.
                OnButtonRegister_Click(_ctrButtonRegister, EventArgs.Empty);
            }
            else if (e.KeyChar == '\u001b')
            {
                // Escape cancels from any of the boxes, whatever the Register button state.
                OnButtonCancel_Click(_ctrButtonCancel, EventArgs.Empty);
            }
        }
        
        private void OnButtonRegister_Click(object sender, EventArgs e)
        {
            // Set by Register through ref; null after the call means success.
            Common.Models.Error error = null;
            // The finally block hides the loading label even when Wait throws, for example an
            // AggregateException from a faulted task; that exception then propagates and no
            // message box is shown.
            try
            {
                // toggle loading status
                this.ToggleLoading(_ctrLoadingLabel, Strings.RegisterUserLoadMessage);
                
                // wait until the account is registered in the service
                if (!System.Threading.Tasks.Task.Factory.StartNew(state => {
                    // The arguments are captured into an array when the task is created, so the
                    // worker never reads the text boxes from a background thread.
                    string[] args = (string[]) state;
                    
                    // Runs on a worker thread; error is captured by the lambda and only read after
                    // Wait returns. If the wait times out, the registration fails.
                    this.TorvarelApi.Register(args[0], args[1], args[2], ref error);
                }, new string[] { UserName, Password1, Email }).Wait(Settings.WaitToServerResponseTimeout))
                {
                    // Wait returned false because the timeout elapsed first, so an Unknown code is
                    // set and the generic template message is shown below.
                    error = new Common.Models.Error { Code = Common.Models.GenericError.Unknown };
                }
            }
            finally
            {
                // toggle no loading status
                this.ToggleLoading(_ctrLoadingLabel);
            }
            
            // validate result
            if (error == null)
            {
                // close dialog
                Close(DialogResult.OK);
            }
            else
            {
                // check error
                string msgError = String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.RegisterUserFailTplMessage, UserName);
                // Only the name and email conflicts get their own messages; any other code keeps
                // the generic template filled with the trimmed user name.
                if (error.Code == Common.Models.GenericError.LoginAlreadyUsed)
                {
                    msgError = Strings.RegisterUserFailMessageLogin;
                }
                else if (error.Code == Common.Models.GenericError.EmailAlreadyUsed)
                {
                    msgError = Strings.RegisterUserFailMessageEmail; 
                }
                
                // show error
                MessageBox.Show(this, msgError, Strings.RegisterUserTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void OnButtonCancel_Click(object sender, EventArgs e)
        {
            // Uses the BaseDialog Close overload that takes a DialogResult, the same path the
            // successful registration takes with OK.
            Close(DialogResult.Cancel);
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only the
            // base class disposal does any work.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignUpDialog));
            this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
            this._ctrTextBoxPassword2 = new System.Windows.Forms.TextBox();
            this._ctrLabel1 = new System.Windows.Forms.Label();
            this._ctrLabel2 = new System.Windows.Forms.Label();
            this._ctrLabel3 = new System.Windows.Forms.Label();
            this._ctrButtonRegister = new System.Windows.Forms.Button();
            this._ctrButtonCancel = new System.Windows.Forms.Button();
            this._ctrTextBoxUserName = new System.Windows.Forms.TextBox();
            this._ctrTextBoxPassword1 = new System.Windows.Forms.TextBox();
            this._ctrTextBoxEmail = new System.Windows.Forms.TextBox();
            this._ctrLabel5 = new System.Windows.Forms.Label();
            this._ctrLabel4 = new System.Windows.Forms.Label();
            this._ctrLoadingLabel = new Torvarel.VpnShield.Controls.LoadingLabel();
            this._ctrReqLabelUserName = new Torvarel.VpnShield.Controls.RequiredLabel();
            this._ctrReqLabelPassword1 = new Torvarel.VpnShield.Controls.RequiredLabel();
            this._ctrReqLabelPassword2 = new Torvarel.VpnShield.Controls.RequiredLabel();
            this._ctrLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ctrLayout
            // 
            this._ctrLayout.ColumnCount = 6;
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._ctrLayout.Controls.Add(this._ctrTextBoxPassword2, 2, 3);
            this._ctrLayout.Controls.Add(this._ctrLabel1, 0, 0);
            this._ctrLayout.Controls.Add(this._ctrLabel2, 1, 1);
            this._ctrLayout.Controls.Add(this._ctrLabel3, 1, 2);
            this._ctrLayout.Controls.Add(this._ctrButtonRegister, 3, 6);
            this._ctrLayout.Controls.Add(this._ctrButtonCancel, 4, 6);
            this._ctrLayout.Controls.Add(this._ctrTextBoxUserName, 2, 1);
            this._ctrLayout.Controls.Add(this._ctrTextBoxPassword1, 2, 2);
            this._ctrLayout.Controls.Add(this._ctrTextBoxEmail, 2, 4);
            this._ctrLayout.Controls.Add(this._ctrLabel5, 1, 4);
            this._ctrLayout.Controls.Add(this._ctrLabel4, 1, 3);
            this._ctrLayout.Controls.Add(this._ctrLoadingLabel, 2, 5);
            this._ctrLayout.Controls.Add(this._ctrReqLabelUserName, 5, 1);
            this._ctrLayout.Controls.Add(this._ctrReqLabelPassword1, 5, 2);
            this._ctrLayout.Controls.Add(this._ctrReqLabelPassword2, 5, 3);
            this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrLayout.Location = new System.Drawing.Point(0, 0);
            this._ctrLayout.Name = "_ctrLayout";
            this._ctrLayout.RowCount = 7;
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._ctrLayout.Size = new System.Drawing.Size(374, 218);
            this._ctrLayout.TabIndex = 99;
            // 
            // _ctrTextBoxPassword2
            // 
            this._ctrLayout.SetColumnSpan(this._ctrTextBoxPassword2, 3);
            this._ctrTextBoxPassword2.Location = new System.Drawing.Point(144, 113);
            this._ctrTextBoxPassword2.Name = "_ctrTextBoxPassword2";
            this._ctrTextBoxPassword2.Size = new System.Drawing.Size(207, 20);
            this._ctrTextBoxPassword2.TabIndex = 2;
            this._ctrTextBoxPassword2.UseSystemPasswordChar = true;
            this._ctrTextBoxPassword2.TextChanged += new System.EventHandler(this.OnTextBox_TextChanged);
            this._ctrTextBoxPassword2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
            // 
            // _ctrLabel1
            // 
            this._ctrLayout.SetColumnSpan(this._ctrLabel1, 5);
            this._ctrLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ctrLabel1.Location = new System.Drawing.Point(3, 0);
            this._ctrLabel1.Name = "_ctrLabel1";
            this._ctrLabel1.Padding = new System.Windows.Forms.Padding(3);
            this._ctrLabel1.Size = new System.Drawing.Size(348, 58);
            this._ctrLabel1.TabIndex = 110;
            this._ctrLabel1.Text = "Enter user name and password for your new VPN Shield account. We also recommend u" +
    "sing valid email address to recover your password in case it is lost.";
            // 
            // _ctrLabel2
            // 
            this._ctrLabel2.AutoSize = true;
            this._ctrLabel2.Dock = System.Windows.Forms.DockStyle.Right;
            this._ctrLabel2.Location = new System.Drawing.Point(75, 58);
            this._ctrLabel2.Name = "_ctrLabel2";
            this._ctrLabel2.Size = new System.Drawing.Size(63, 26);
            this._ctrLabel2.TabIndex = 111;
            this._ctrLabel2.Text = "User Name:";
            this._ctrLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _ctrLabel3
            // 
            this._ctrLabel3.AutoSize = true;
            this._ctrLabel3.Dock = System.Windows.Forms.DockStyle.Right;
            this._ctrLabel3.Location = new System.Drawing.Point(82, 84);
            this._ctrLabel3.Name = "_ctrLabel3";
            this._ctrLabel3.Size = new System.Drawing.Size(56, 26);
            this._ctrLabel3.TabIndex = 112;
            this._ctrLabel3.Text = "Password:";
            this._ctrLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _ctrButtonRegister
            // 
            this._ctrButtonRegister.Enabled = false;
            this._ctrButtonRegister.Location = new System.Drawing.Point(185, 191);
            this._ctrButtonRegister.Name = "_ctrButtonRegister";
            this._ctrButtonRegister.Size = new System.Drawing.Size(90, 23);
            this._ctrButtonRegister.TabIndex = 4;
            this._ctrButtonRegister.Text = "Register";
            this._ctrButtonRegister.UseVisualStyleBackColor = true;
            this._ctrButtonRegister.Click += new System.EventHandler(this.OnButtonRegister_Click);
            // 
            // _ctrButtonCancel
            // 
            this._ctrLayout.SetColumnSpan(this._ctrButtonCancel, 2);
            this._ctrButtonCancel.Location = new System.Drawing.Point(281, 191);
            this._ctrButtonCancel.Name = "_ctrButtonCancel";
            this._ctrButtonCancel.Size = new System.Drawing.Size(90, 23);
            this._ctrButtonCancel.TabIndex = 5;
            this._ctrButtonCancel.Text = "Cancel";
            this._ctrButtonCancel.UseVisualStyleBackColor = true;
            this._ctrButtonCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
            // 
            // _ctrTextBoxUserName
            // 
            this._ctrLayout.SetColumnSpan(this._ctrTextBoxUserName, 3);
            this._ctrTextBoxUserName.Location = new System.Drawing.Point(144, 61);
            this._ctrTextBoxUserName.Name = "_ctrTextBoxUserName";
            this._ctrTextBoxUserName.Size = new System.Drawing.Size(207, 20);
            this._ctrTextBoxUserName.TabIndex = 0;
            this._ctrTextBoxUserName.TextChanged += new System.EventHandler(this.OnTextBox_TextChanged);
            this._ctrTextBoxUserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
            // 
            // _ctrTextBoxPassword1
            // 
            this._ctrLayout.SetColumnSpan(this._ctrTextBoxPassword1, 3);
            this._ctrTextBoxPassword1.Location = new System.Drawing.Point(144, 87);
            this._ctrTextBoxPassword1.Name = "_ctrTextBoxPassword1";
            this._ctrTextBoxPassword1.Size = new System.Drawing.Size(207, 20);
            this._ctrTextBoxPassword1.TabIndex = 1;
            this._ctrTextBoxPassword1.UseSystemPasswordChar = true;
            this._ctrTextBoxPassword1.TextChanged += new System.EventHandler(this.OnTextBox_TextChanged);
            this._ctrTextBoxPassword1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
            // 
            // _ctrTextBoxEmail
            // 
            this._ctrLayout.SetColumnSpan(this._ctrTextBoxEmail, 3);
            this._ctrTextBoxEmail.Location = new System.Drawing.Point(144, 139);
            this._ctrTextBoxEmail.Name = "_ctrTextBoxEmail";
            this._ctrTextBoxEmail.Size = new System.Drawing.Size(207, 20);
            this._ctrTextBoxEmail.TabIndex = 3;
            this._ctrTextBoxEmail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
            // 
            // _ctrLabel5
            // 
            this._ctrLabel5.AutoSize = true;
            this._ctrLabel5.Dock = System.Windows.Forms.DockStyle.Right;
            this._ctrLabel5.Location = new System.Drawing.Point(103, 136);
            this._ctrLabel5.Name = "_ctrLabel5";
            this._ctrLabel5.Size = new System.Drawing.Size(35, 26);
            this._ctrLabel5.TabIndex = 114;
            this._ctrLabel5.Text = "Email:";
            this._ctrLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _ctrLabel4
            // 
            this._ctrLabel4.AutoSize = true;
            this._ctrLabel4.Dock = System.Windows.Forms.DockStyle.Right;
            this._ctrLabel4.Location = new System.Drawing.Point(44, 110);
            this._ctrLabel4.Name = "_ctrLabel4";
            this._ctrLabel4.Size = new System.Drawing.Size(94, 26);
            this._ctrLabel4.TabIndex = 113;
            this._ctrLabel4.Text = "Confirm Password:";
            this._ctrLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _ctrLoadingLabel
            // 
            this._ctrLayout.SetColumnSpan(this._ctrLoadingLabel, 3);
            this._ctrLoadingLabel.Location = new System.Drawing.Point(141, 162);
            this._ctrLoadingLabel.Margin = new System.Windows.Forms.Padding(0);
            this._ctrLoadingLabel.Name = "_ctrLoadingLabel";
            this._ctrLoadingLabel.Size = new System.Drawing.Size(204, 20);
            this._ctrLoadingLabel.TabIndex = 115;
            this._ctrLoadingLabel.Visible = false;
            // 
            // _ctrReqLabelUserName
            // 
            this._ctrReqLabelUserName.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrReqLabelUserName.Location = new System.Drawing.Point(354, 58);
            this._ctrReqLabelUserName.Margin = new System.Windows.Forms.Padding(0);
            this._ctrReqLabelUserName.Name = "_ctrReqLabelUserName";
            this._ctrReqLabelUserName.Size = new System.Drawing.Size(18, 26);
            this._ctrReqLabelUserName.TabIndex = 116;
            this._ctrReqLabelUserName.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // _ctrReqLabelPassword1
            // 
            this._ctrReqLabelPassword1.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrReqLabelPassword1.Location = new System.Drawing.Point(354, 84);
            this._ctrReqLabelPassword1.Margin = new System.Windows.Forms.Padding(0);
            this._ctrReqLabelPassword1.Name = "_ctrReqLabelPassword1";
            this._ctrReqLabelPassword1.Size = new System.Drawing.Size(18, 26);
            this._ctrReqLabelPassword1.TabIndex = 117;
            this._ctrReqLabelPassword1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // _ctrReqLabelPassword2
            // 
            this._ctrReqLabelPassword2.Dock = System.Windows.Forms.DockStyle.Left;
            this._ctrReqLabelPassword2.Location = new System.Drawing.Point(354, 110);
            this._ctrReqLabelPassword2.Margin = new System.Windows.Forms.Padding(0);
            this._ctrReqLabelPassword2.Name = "_ctrReqLabelPassword2";
            this._ctrReqLabelPassword2.Size = new System.Drawing.Size(18, 26);
            this._ctrReqLabelPassword2.TabIndex = 118;
            this._ctrReqLabelPassword2.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // SignUpDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 218);
            this.Controls.Add(this._ctrLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignUpDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sign Up";
            this._ctrLayout.ResumeLayout(false);
            this._ctrLayout.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
