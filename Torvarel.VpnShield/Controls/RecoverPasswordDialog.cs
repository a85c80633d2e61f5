/*
 * Collects an email address, sends a password-recovery request on a background task while a
 * loading label is shown, and reports the outcome in a message box. The constructor builds the
 * controls, prefills the address from settings and then overwrites the designer text with
 * localized strings, so Localize has to run after InitializeComponent. Submit is enabled only
 * while the address validates, and Enter and Escape in the text box reuse the button handlers.
 * Only a request that finishes without an error closes the dialog with OK.
 */
using System;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Controls
{
	/// <summary>
	/// Recover password dialog.
	/// </summary>
	public partial class RecoverPasswordDialog : BaseDialog
	{
		// Constructors
		public RecoverPasswordDialog()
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
		private bool IsValidEmail
		{
			get { return ValidatorHelper.IsValidEmail(_ctrTextBoxEmail.Text, true); }
		}

		/// <summary>
		/// Private methods.
		/// </summary>
		// Methods
		private void Initialize()
		{
			// Runs after InitializeComponent has attached TextChanged, so a stored valid address
			// enables Submit at once.
			_ctrTextBoxEmail.Text = Settings.AccEmail;
			_ctrReqLabelEmail.SetHint(Strings.EnterEmail, Strings.HintEmail);
		}

		private void Localize()
		{
			_ctrLabel1.Text = Strings.RecoverAccountHelp;
			_ctrLabel2.Text = Strings.EmailLabel;
			_ctrButtonSubmit.Text = Strings.Submit;
			_ctrButtonCancel.Text = Strings.Cancel;
			Text = Strings.RecoverPassword;
		}

		/// <summary>
		/// Event handlers.
		/// </summary>
		// Handlers
		private void OnTextBoxEmail_TextChanged(object sender, EventArgs e)
		{
			_ctrButtonSubmit.Enabled = IsValidEmail;
		}

		private void OnTextBoxEmail_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter submits only while Submit is enabled, so an invalid address cannot be sent
			// from the keyboard either.
			if (e.KeyChar == '\r' && _ctrButtonSubmit.Enabled)
			{
				OnButtonSubmit_Click(_ctrButtonSubmit, EventArgs.Empty);
			}
			else if (e.KeyChar == (char)Keys.Escape)
			{
				OnButtonCancel_Click(_ctrButtonCancel, EventArgs.Empty);
			}
		}

		private void OnButtonSubmit_Click(object sender, EventArgs e)
		{
			Error error = null;
			try
			{
				this.ToggleLoading(_ctrLoadingLabel, Strings.AccountRecoverLoadMessage);
				// The address travels as the task state, and the lambda captures error so the API
				// call can set it.
				Task task = Task.Factory.StartNew((state) => { TorvarelApi.RecoverPassword((String)state, ref error); }, _ctrTextBoxEmail.Text);
				// If the timeout passes, the task keeps running and the request fails.
				if (task.Wait(Settings.WaitToServerResponseTimeout))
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
				// The finally block turns the loading label off even if starting or waiting on the
				// task throws.
				this.ToggleLoading(_ctrLoadingLabel);
			}

			if (error == null)
			{
				MessageBox.Show(this, Strings.AccountRecoverSuccessMessage, Strings.AccountRecoverTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				Close(DialogResult.OK);
			}
			else
				MessageBox.Show(this, Strings.AccountRecoverFailMessage, Strings.AccountRecoverTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void OnButtonCancel_Click(object sender, EventArgs e)
		{
			Close(DialogResult.Cancel);
		}
	}
}
