/*
 * Collects the current password and a new one typed twice, then asks the server to change it. Each
 * edit in the three masked boxes re-evaluates IsValidPasswords to enable Change, and Enter or Esc
 * in any box routes to the button handlers. The change call runs on a worker task while the UI
 * thread waits up to a configured timeout. A null error then closes the dialog with OK; otherwise
 * an error box is shown and the dialog stays open.
 */
using Torvarel.VpnShield.Common.Models;
using System;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace Torvarel.VpnShield.Controls
{
	/// <summary>
	/// Represents the form that allows to change IP-VPN password.
	/// </summary>
	public partial class ChangePasswordDialog : BaseDialog
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ChangePasswordDialog()
		{
			this.InitializeComponent();

			// These run after InitializeComponent because they set hints and text on controls it
			// creates, replacing the designer's text.
			this.Initialize();
			this.Localize();
		}

		#region Fields

		private string OldPassword
		{
			get { return _ctrTextBoxOldPassword.Text; }
		}

		private string NewPassword1
		{
			get { return _ctrTextBoxNewPassword1.Text; }
		}

		private string NewPassword2
		{
			get { return _ctrTextBoxNewPassword2.Text; }
		}

		private bool IsValidPasswords
		{
			// The new password must differ from the old one, and the confirmation must match it
			// exactly (ordinal comparison), so the confirmation needs no separate validator call.
			get { return ValidatorHelper.IsValidPassword(OldPassword) && ValidatorHelper.IsValidPassword(NewPassword1) && OldPassword != NewPassword1 && NewPassword1 == NewPassword2; }
		}

		#endregion

		#region Helpers

		private void Initialize()
		{
			_ctrReqLabelOldPassword.SetHint(Strings.EnterPassword, Strings.HintPassword);
			_ctrReqLabelNewPassword1.SetHint(Strings.EnterNewPassword, Strings.HintPassword);
			_ctrReqLabelNewPassword2.SetHint(Strings.ConfirmNewPassword, Strings.HintPassword);
		}

		private void Localize()
		{
			_ctrLabel1.Text = Strings.EnterCurrentNewPasswords;
			_ctrLabel2.Text = Strings.OldPasswordLabel;
			_ctrLabel3.Text = Strings.NewPasswordLabel;
			_ctrLabel4.Text = Strings.ConfirmPasswordLabel;
			_ctrButtonChange.Text = Strings.Change;
			_ctrButtonCancel.Text = Strings.Cancel;

			this.Text = Strings.ChangePassword;
		}

		#endregion

		#region Events

		private void OnTextBox_TextChanged(object sender, EventArgs e)
		{
			_ctrButtonChange.Enabled = this.IsValidPasswords;
		}

		private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter submits only while Change is enabled, so keyboard input cannot bypass the
			// validity gate; Esc cancels regardless.
			if (e.KeyChar == '\r' /* Enter */ && _ctrButtonChange.Enabled)
			{
				this.OnButtonChange_Click(_ctrButtonChange, EventArgs.Empty);
			}
			else if (e.KeyChar == '\x1b' /* Esc */)
				this.OnButtonCancel_Click(_ctrButtonCancel, EventArgs.Empty);
		}

		private void OnButtonChange_Click(object sender, EventArgs e)
		{
			Error error = null;

			try
			{
				this.ToggleLoading(_ctrLoadingLabel, Strings.ChangePasswordLoadMessage);

				// The passwords are read on the UI thread and passed as state, so the worker never
				// touches the text boxes.
				var task = Task.Factory.StartNew(state =>
				{
					string[] values = (string[])state;

					this.TorvarelApi.ChangePassword(values[0], values[1], ref error);
				}
				, new string[] { this.OldPassword, this.NewPassword1 });
				// A server that has not answered when the timeout expires fails the change.
				if (task.Wait(Settings.WaitToServerResponseTimeout))
					task.Dispose();
				else
					error = new Error { Code = GenericError.Unknown };
			}
			finally { this.ToggleLoading(_ctrLoadingLabel); }

			// A timeout reaches here as a non-null error and shows the same failure message.
			if (error == null)
			{
				MessageBox.Show(this, Strings.ChangePasswordSuccessMessage, Strings.ChangePasswordTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				base.Close(DialogResult.OK);
			}
			else
				MessageBox.Show(this, Strings.ChangePasswordFailMessage, Strings.ChangePasswordTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void OnButtonCancel_Click(object sender, EventArgs e)
		{
			base.Close(DialogResult.Cancel);
		}

		#endregion
	}
}
