/*
 * Signs the user in with a user name and password, then subscribes, both on a background task, and
 * closes with OK only when neither step leaves an error. Sign In is enabled only while the trimmed
 * user name and the password pass validation, and Enter and Escape in either text box reuse the
 * button handlers. The forgot-password label and the Sign Up button open modal child dialogs and
 * swallow any exception they throw. On failure the password box is cleared and an error message is
 * shown, leaving the dialog open for another try.
 */
using System;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Controls
{
	/// <summary>
	/// Sign in dialog.
	/// </summary>
	public partial class SignInDialog : BaseDialog
	{
		// Constructors
		public SignInDialog()
			: base()
		{
			InitializeComponent();
			Initialize();
			Localize();
		}

		/// <summary>
		/// Private properties.
		/// </summary>
		// Properties
		private string UserName
		{
			// Trimmed on every read, so surrounding spaces neither affect validation nor get sent
			// to the login call.
			get { return (_ctrTextBoxUserName.Text ?? String.Empty).Trim(); }
		}

		private string Password
		{
			get { return _ctrTextBoxPassword.Text; }
		}

		private bool IsValidUserNameAndPassword
		{
			get { return UserName.IsValid() && ValidatorHelper.IsValidPassword(Password); }
		}

		/// <summary>
		/// Private methods.
		/// </summary>
		// Methods
		private void Initialize()
		{
			_ctrRequiredLabelUserName.SetHint(Strings.EnterUserName, Strings.HintUserName);
			_ctrRequiredLabelPassword.SetHint(Strings.EnterPassword, Strings.HintPassword);
			
			// Setting Text here raises TextChanged, so Sign In is re-evaluated against the stored
			// login right away.
			_ctrTextBoxUserName.Text = Settings.AccLogin;
		}

		private void Localize()
		{
			_ctrLabel1.Text = Strings.SignWithYourAccount;
			_ctrLabel2.Text = Strings.UserNameLabel;
			_ctrLabel3.Text = Strings.PasswordLabel;
			_ctrLinkForgot.Text = Strings.ForgotUserNameOrPassword;
			_ctrButtonSignUp.Text = Strings.SignUp;
			_ctrButtonSignIn.Text = Strings.SignIn;
			_ctrButtonCancel.Text = Strings.Cancel;
			Text = Strings.SignIn;
		}

		/// <summary>
		/// Event handlers.
		/// </summary>
		// Handlers
		private void OnTextBox_TextChanged(object sender, EventArgs e)
		{
			_ctrButtonSignIn.Enabled = IsValidUserNameAndPassword;
		}

		private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' && _ctrButtonSignIn.Enabled)
			{
				OnButtonSignIn_Click(_ctrButtonSignIn, EventArgs.Empty);
			}
			else if (e.KeyChar == (char)Keys.Escape)
			{
				OnButtonCancel_Click(_ctrButtonCancel, EventArgs.Empty);
			}
		}

		private void OnForgotPassword_Click(object sender, EventArgs e)
		{
			try
			{
				using (RecoverPasswordDialog dialog = new RecoverPasswordDialog())
				{
					dialog.ShowDialog(this);
				}
			}
			catch { }
		}

		private void OnButtonSignUp_Click(object sender, EventArgs e)
		{
			try
			{
				using (SignUpDialog dialog = new SignUpDialog())
				{
					dialog.ShowDialog(this);
				}
			}
			catch { }
		}

		private void OnButtonSignIn_Click(object sender, EventArgs e)
		{
			Error error = null;
			try
			{
				this.ToggleLoading(_ctrLoadingLabel, Strings.SignInLoadMessage);
				Task task = Task.Factory.StartNew((state) =>
				{
					String[] creds = (String[])state;
					// Subscribe is attempted only when Login returns true, so a failed login skips
					// the subscription request.
					if (TorvarelApi.Login(creds[0], creds[1], ref error))
					{
						TorvarelApi.Subscribe(ref error);
					}
				}, new String[] { UserName, Password });
				// Doubles the single-request timeout because up to two requests run in sequence;
				// for example a 10-second setting allows 20 seconds in total.
				if (task.Wait(Settings.WaitToServerResponseTimeout + Settings.WaitToServerResponseTimeout))
				{
					task.Dispose();
				}
				else
				{
					error = new Error { Code = GenericError.Unknown };
				}
			}
			finally
			{
				this.ToggleLoading(_ctrLoadingLabel);
			}

			if (error == null)
			{
				Close(DialogResult.OK);
			}
			else
			{
				// Clearing the password also raises TextChanged, which re-evaluates whether Sign
				// In stays enabled.
				_ctrTextBoxPassword.Text = String.Empty;
				MessageBox.Show(this, Strings.SignInFailMessage, Strings.SignIn, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void OnButtonCancel_Click(object sender, EventArgs e)
		{
			Close(DialogResult.Cancel);
		}
	}
}
