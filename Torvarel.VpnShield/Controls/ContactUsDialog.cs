/*
 * Shows a support-contact form and sends its contents as a ticket. InitializeComponent builds the
 * controls and wires their handlers. Initialize then fills the topic list and prefills the account
 * fields, and Localize swaps in localized texts. Each change to the topic, comment or email
 * re-checks whether Submit is enabled. The attach button stores the chosen file as Base64 in
 * TicketScreenshot, which Submit later reads. Submit passes every field to
 * TorvarelApi.ReportTicket on a worker task and waits for it on the UI thread, then reports the
 * outcome and closes only on success.
 */
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
	public class ContactUsDialog : BaseDialog
	{
		private System.Windows.Forms.TableLayoutPanel _ctrLayout;
		private System.Windows.Forms.Button _ctrButtonSubmit;
		private System.Windows.Forms.Button _ctrButtonCancel;
		private System.Windows.Forms.TableLayoutPanel _ctrLayoutContent;
		private System.Windows.Forms.Label _ctrLabel1;
		private System.Windows.Forms.ComboBox _ctrComboBoxAssistanceType;
		private System.Windows.Forms.Label _ctrLabel2;
		private System.Windows.Forms.RichTextBox _ctrTextBoxComment;
		private System.Windows.Forms.Label _ctrLabelRequired1;
		private System.Windows.Forms.Label _ctrLabelRequired2;
		private System.Windows.Forms.Label _ctrLabel3;
		private System.Windows.Forms.Button _ctrButtonAttachDetachFile;
		private System.Windows.Forms.Label _ctrLabel4;
		private System.Windows.Forms.TextBox _ctrTextBoxEmail;
		private System.Windows.Forms.Label _ctrLabelRequired3;
		private System.Windows.Forms.Label _ctrLabel5;
		private System.Windows.Forms.TextBox _ctrTextBoxUserName;
		private CheckBox _ctrCheckBoxStatistics;
		private OpenFileDialog _ctrOpenFileDialog;
		private Label _ctrLabelAttachedFile;
		private LoadingLabel _ctrLoadingLabel;
		//============================================================
		// Инициализация, освобождение объектов
		//============================================================
		public ContactUsDialog()
		{
			// Must come first, because Initialize and Localize both dereference controls that are
			// only created here.
			InitializeComponent();

			Initialize();
			Localize();
		}
		//============================================================
		// Вычисляемые свойства
		//============================================================
		private PairRecord TicketAssistanceType => _ctrComboBoxAssistanceType.SelectedItem as PairRecord;
		private string TicketComment => _ctrTextBoxComment.Text;
		/// <summary>
		/// Holds the attached file as Base64 and is null when nothing is attached. The
		/// attach/detach toggle tests it, and Submit sends it as is, so null is sent when there is
		/// no attachment.
		/// </summary>
		private string TicketScreenshot { get; set; }
		private string TicketEmail => _ctrTextBoxEmail.Text;
		/// <summary>
		/// When there is no subscription this yields default(DateTime), i.e. DateTime.MinValue, and
		/// that value is still sent with the ticket.
		/// </summary>
		private DateTime SubscriptionExpirationDate
		{
			get
			{
				var dt = new DateTime();

				if (Data.HasSubscribe)
				{
					dt = Data.GetSubscribeProduct().ExpirationDate;
				}

				return dt;
			}
		}
		private string TicketUserName => _ctrTextBoxUserName.Text;
		private bool TicketAddStatistics => _ctrCheckBoxStatistics.Checked;
		/// <summary>
		/// Index 0 is the "na" placeholder, so a topic counts as chosen only from index 1 on.
		/// </summary>
		private bool IsValidAssistanceType => _ctrComboBoxAssistanceType.SelectedIndex > 0;
		private bool IsValidComment => TicketComment.IsValid();
		private bool IsValidEmail => ValidatorHelper.IsValidEmail(TicketEmail, true);
		//============================================================
		// Локализация, инициализация
		//============================================================
		private void Initialize()
		{
			// The first value of each PairRecord is what Submit sends as the topic, via
			// Value.ToString(). The second is shown in the list, through the DisplayMember and
			// ValueMember set in InitializeComponent. The placeholder must stay first, because
			// IsValidAssistanceType treats index 0 as "not chosen".
			_ctrComboBoxAssistanceType.Items.Add(new PairRecord("na", Strings.AssistanceType0));
			_ctrComboBoxAssistanceType.Items.Add(new PairRecord("installation", Strings.AssistanceType1));
			_ctrComboBoxAssistanceType.Items.Add(new PairRecord("purchasing", Strings.AssistanceType2));
			_ctrComboBoxAssistanceType.Items.Add(new PairRecord("connection", Strings.AssistanceType3));
			_ctrComboBoxAssistanceType.Items.Add(new PairRecord("other", Strings.AssistanceType4));
			// Setting the index raises SelectedIndexChanged, which re-evaluates Submit. With the
			// placeholder selected, Submit stays disabled even when the email is prefilled below.
			_ctrComboBoxAssistanceType.SelectedIndex = 0;

			// This assignment raises the email TextChanged handler, so Submit is re-evaluated
			// against the stored account email.
			_ctrTextBoxEmail.Text = Settings.AccEmail;
			// The user name is not validated and has no change handler, so it never affects
			// whether Submit is enabled.
			_ctrTextBoxUserName.Text = Settings.AccLogin;

			var images = new List<string>();

			// Entry 0 collects every encoder's extensions into one "all images" filter. Each
			// encoder also adds its own entry after it. For example, with BMP (*.BMP;*.DIB) and
			// JPEG (*.JPG;*.JPEG) encoders, entry 0 ends with "*.BMP;*.DIB;*.JPG;*.JPEG", followed
			// by one entry per codec.
			foreach (var encoder in ImageCodecInfo.GetImageEncoders())
			{
				// The first encoder starts entry 0 from the all-images template, and each later
				// encoder appends its extension to it. With no encoders the list stays empty, and
				// Filter becomes an empty string.
				if (images.Count == 0)
				{
					images.Add(string.Format(CultureInfo.InvariantCulture, Strings.AttachedImageFilesTpl, encoder.FilenameExtension));
				}
				else
				{
					images[0] = string.Format(CultureInfo.InvariantCulture, "{0};{1}", images[0], encoder.FilenameExtension);
				}

				images.Add(string.Format(CultureInfo.InvariantCulture, Strings.AttachedFilesTpl, encoder.FormatDescription, encoder.FilenameExtension));
			}
			// OpenFileDialog expects alternating "description|pattern" parts, so both templates
			// must each produce exactly one such pair.
			_ctrOpenFileDialog.Filter = string.Join("|", images);
		}
		private void Localize()
		{
			// Overwrites the English literals set in InitializeComponent, so the designer text
			// only shows until this runs.
			_ctrLabel1.Text = Strings.ContactUsWhatAssistance;
			_ctrLabel2.Text = Strings.ContactUsWhatQuestion;
			_ctrLabel3.Text = Strings.ContactUsHaveFile;
			_ctrLabel4.Text = Strings.EmailAddressLabel;
			_ctrLabel5.Text = Strings.ContactUsWhatUserName;

			_ctrCheckBoxStatistics.Text = Strings.ContactUsSendStatistics;
			_ctrLabelAttachedFile.Text = Strings.NoFileAttached;

			_ctrButtonAttachDetachFile.Text = Strings.AttachFile;
			_ctrButtonSubmit.Text = Strings.Submit;
			_ctrButtonCancel.Text = Strings.Cancel;
			this.Text = Strings.ContactOurSupportTeam;
		}
		//============================================================
		// Обработка событий окна приложения
		//============================================================
		private void OnComboBoxAssistanceType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The same rule is used by all three change handlers: topic, comment and email must
			// all be valid for Submit to be enabled.
			_ctrButtonSubmit.Enabled = (IsValidAssistanceType && IsValidComment && IsValidEmail);
		}
		/// <summary>
		/// Wired in InitializeComponent, as are the topic and email handlers. Each edit to the
		/// comment recomputes the same three-way condition.
		/// </summary>
		private void OnTextBoxComment_TextChanged(object sender, EventArgs e)
		{
			_ctrButtonSubmit.Enabled = (IsValidAssistanceType && IsValidComment && IsValidEmail);
		}
		private void OnTextBoxEmail_TextChanged(object sender, EventArgs e)
		{
			_ctrButtonSubmit.Enabled = (IsValidAssistanceType && IsValidComment && IsValidEmail);
		}
		private void OnButtonAttachDetachFile_Click(object sender, EventArgs e)
		{
			// A non-empty TicketScreenshot means a file is attached. In that state the button
			// detaches the file instead of opening the picker.
			if (TicketScreenshot.IsValid())
			{
				// Clearing to null returns to the state that IsValid reports as "no attachment",
				// so the next click opens the picker again.
				TicketScreenshot = null;
				_ctrButtonAttachDetachFile.Text = Strings.AttachFile;
				_ctrLabelAttachedFile.Text = Strings.NoFileAttached;
			}
			else
			{
				string fileName = null;

				if (_ctrOpenFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					fileName = _ctrOpenFileDialog.FileName;
				}

				// fileName stays null when the dialog is cancelled, which leaves the current state
				// unchanged.
				if (fileName.IsValid())
				{
					byte[] buffer = null;

					using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					{
						// The buffer is sized from the stream length, so the whole file is read in
						// one call.
						buffer = new byte[stream.Length];
						stream.Read(buffer, 0, buffer.Length);
					}

					// The whole file is kept in memory as Base64, which is about 4/3 of its size.
					// A 3 MB image becomes a 4 MB string.
					TicketScreenshot = Convert.ToBase64String(buffer);
					_ctrButtonAttachDetachFile.Text = Strings.DetachFile;
					// SafeFileName is the bare file name without its folder, so the label never
					// shows the full path.
					_ctrLabelAttachedFile.Text = string.Format(CultureInfo.InvariantCulture, Strings.FileAttached, _ctrOpenFileDialog.SafeFileName);
				}
			}
		}
		private void OnButtonSubmit_Click(object sender, EventArgs e)
		{
			// Stays null on success. It becomes non-null if ReportTicket reports an error through
			// its ref argument or if the wait times out.
			Error error = null;

			try
			{
				// Called with a message here and without one in finally, so the loading label is
				// shown only while the ticket is being sent.
				this.ToggleLoading(_ctrLoadingLabel, Strings.ReportTicketLoadMessage);

				// The state array is built on the UI thread before the task starts, and its order
				// must match the casts inside the lambda. Index 0 is the user name, 1 the email, 2
				// the expiration date, 3 the topic value, 4 the comment, 5 the Base64 attachment
				// and 6 the statistics flag. TicketAssistanceType is not null here because Submit
				// is enabled only when an item past the placeholder is selected.
				var task = Task.Factory.StartNew((state) =>
				{
					// Recovers the object[] handed to StartNew as its state argument.
					var args = state as object[];

					// ReportTicket runs on a worker thread, so every field value is read here on
					// the UI thread and passed in as state; controls must not be touched from the
					// worker. The lambda captures the local error, so the ref write lands in the
					// same variable checked after Wait.
					TorvarelApi.ReportTicket((string)args[0], (string)args[1], (DateTime)args[2], (string)args[3], (string)args[4], (string)args[5], (bool)args[6], ref error);
				}, new object[] { TicketUserName, TicketEmail, SubscriptionExpirationDate, TicketAssistanceType.Value.ToString(), TicketComment, TicketScreenshot, TicketAddStatistics });
				// This blocks the UI thread for up to 300 seconds while the ticket is sent; a ticket
				// not sent by then fails. If ReportTicket throws, Wait rethrows it wrapped in an
				// AggregateException.
				if (task.Wait(TimeSpan.FromSeconds(300)))
					task.Dispose();
				else
					error = new Error { Code = GenericError.Unknown };
			}
			finally
			{
				// Runs even when Wait throws, so the loading label never stays on screen.
				this.ToggleLoading(_ctrLoadingLabel);
			}

			// что-то пошло не так...
			if (error != null)
			{
				// Covers both an error returned by ReportTicket and the 300-second timeout.
				// Returning without Close keeps the form and its contents open, so the user can
				// submit again.
				MessageBox.Show(this,
					Strings.ReportTicketFailMessage,
					Strings.ReportTicketFailTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			// все прошло успешно
			MessageBox.Show(this,
				Strings.ReportTicketSuccessMessage,
				Strings.ReportTicketSuccessTitle,
				MessageBoxButtons.OK, MessageBoxIcon.Information);

			// закрываемся
			Close(DialogResult.OK);
		}
		private void OnButtonCancel_Click(object sender, EventArgs e)
		{
			// Closes with Cancel and sends nothing. Any attached file held in TicketScreenshot is
			// simply dropped along with the form.
			Close(DialogResult.Cancel);
		}
		//============================================================
		// Внутренние методы
		//============================================================
		protected override void Dispose(bool disposing)
		{
			// Follows the usual WinForms disposal pattern. The container is disposed only on an
			// explicit Dispose call, and only when it exists, before the base class releases the
			// form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//============================================================
		// Внутренние объекты
		//============================================================
		private IContainer components = null;
		#region Windows Form Designer generated code
		//============================================================
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactUsDialog));
			this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
			this._ctrButtonSubmit = new System.Windows.Forms.Button();
			this._ctrButtonCancel = new System.Windows.Forms.Button();
			this._ctrLayoutContent = new System.Windows.Forms.TableLayoutPanel();
			this._ctrLabelRequired3 = new System.Windows.Forms.Label();
			this._ctrLabel3 = new System.Windows.Forms.Label();
			this._ctrLabelRequired2 = new System.Windows.Forms.Label();
			this._ctrTextBoxComment = new System.Windows.Forms.RichTextBox();
			this._ctrLabel2 = new System.Windows.Forms.Label();
			this._ctrLabel1 = new System.Windows.Forms.Label();
			this._ctrComboBoxAssistanceType = new System.Windows.Forms.ComboBox();
			this._ctrLabelRequired1 = new System.Windows.Forms.Label();
			this._ctrButtonAttachDetachFile = new System.Windows.Forms.Button();
			this._ctrLabel4 = new System.Windows.Forms.Label();
			this._ctrTextBoxEmail = new System.Windows.Forms.TextBox();
			this._ctrLabel5 = new System.Windows.Forms.Label();
			this._ctrTextBoxUserName = new System.Windows.Forms.TextBox();
			this._ctrCheckBoxStatistics = new System.Windows.Forms.CheckBox();
			this._ctrLabelAttachedFile = new System.Windows.Forms.Label();
			this._ctrLoadingLabel = new Torvarel.VpnShield.Controls.LoadingLabel();
			this._ctrOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._ctrLayout.SuspendLayout();
			this._ctrLayoutContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ctrLayout
			// 
			this._ctrLayout.ColumnCount = 3;
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
			this._ctrLayout.Controls.Add(this._ctrButtonSubmit, 1, 1);
			this._ctrLayout.Controls.Add(this._ctrButtonCancel, 2, 1);
			this._ctrLayout.Controls.Add(this._ctrLayoutContent, 0, 0);
			this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLayout.Location = new System.Drawing.Point(0, 0);
			this._ctrLayout.Name = "_ctrLayout";
			this._ctrLayout.RowCount = 2;
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this._ctrLayout.Size = new System.Drawing.Size(465, 424);
			this._ctrLayout.TabIndex = 0;
			// 
			// _ctrButtonSubmit
			// 
			this._ctrButtonSubmit.Enabled = false;
			this._ctrButtonSubmit.Location = new System.Drawing.Point(276, 398);
			this._ctrButtonSubmit.Name = "_ctrButtonSubmit";
			this._ctrButtonSubmit.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonSubmit.TabIndex = 7;
			this._ctrButtonSubmit.Text = "Submit";
			this._ctrButtonSubmit.UseVisualStyleBackColor = true;
			this._ctrButtonSubmit.Click += new System.EventHandler(this.OnButtonSubmit_Click);
			// 
			// _ctrButtonCancel
			// 
			this._ctrButtonCancel.Location = new System.Drawing.Point(372, 398);
			this._ctrButtonCancel.Name = "_ctrButtonCancel";
			this._ctrButtonCancel.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonCancel.TabIndex = 8;
			this._ctrButtonCancel.Text = "Cancel";
			this._ctrButtonCancel.UseVisualStyleBackColor = true;
			this._ctrButtonCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
			// 
			// _ctrLayoutContent
			// 
			this._ctrLayoutContent.ColumnCount = 4;
			this._ctrLayout.SetColumnSpan(this._ctrLayoutContent, 3);
			this._ctrLayoutContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._ctrLayoutContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._ctrLayoutContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayoutContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._ctrLayoutContent.Controls.Add(this._ctrLabelRequired3, 3, 7);
			this._ctrLayoutContent.Controls.Add(this._ctrLabel3, 0, 4);
			this._ctrLayoutContent.Controls.Add(this._ctrLabelRequired2, 3, 3);
			this._ctrLayoutContent.Controls.Add(this._ctrTextBoxComment, 0, 3);
			this._ctrLayoutContent.Controls.Add(this._ctrLabel2, 0, 2);
			this._ctrLayoutContent.Controls.Add(this._ctrLabel1, 0, 0);
			this._ctrLayoutContent.Controls.Add(this._ctrComboBoxAssistanceType, 0, 1);
			this._ctrLayoutContent.Controls.Add(this._ctrLabelRequired1, 3, 1);
			this._ctrLayoutContent.Controls.Add(this._ctrButtonAttachDetachFile, 0, 5);
			this._ctrLayoutContent.Controls.Add(this._ctrLabel4, 0, 6);
			this._ctrLayoutContent.Controls.Add(this._ctrTextBoxEmail, 0, 7);
			this._ctrLayoutContent.Controls.Add(this._ctrLabel5, 0, 8);
			this._ctrLayoutContent.Controls.Add(this._ctrTextBoxUserName, 0, 9);
			this._ctrLayoutContent.Controls.Add(this._ctrCheckBoxStatistics, 0, 11);
			this._ctrLayoutContent.Controls.Add(this._ctrLabelAttachedFile, 1, 5);
			this._ctrLayoutContent.Controls.Add(this._ctrLoadingLabel, 2, 12);
			this._ctrLayoutContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLayoutContent.Location = new System.Drawing.Point(3, 3);
			this._ctrLayoutContent.Name = "_ctrLayoutContent";
			this._ctrLayoutContent.RowCount = 13;
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._ctrLayoutContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayoutContent.Size = new System.Drawing.Size(459, 389);
			this._ctrLayoutContent.TabIndex = 2;
			// 
			// _ctrLabelRequired3
			// 
			this._ctrLabelRequired3.AutoSize = true;
			this._ctrLabelRequired3.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabelRequired3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._ctrLabelRequired3.ForeColor = System.Drawing.Color.Red;
			this._ctrLabelRequired3.Location = new System.Drawing.Point(439, 249);
			this._ctrLabelRequired3.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLabelRequired3.Name = "_ctrLabelRequired3";
			this._ctrLabelRequired3.Size = new System.Drawing.Size(18, 24);
			this._ctrLabelRequired3.TabIndex = 18;
			this._ctrLabelRequired3.Text = "*";
			// 
			// _ctrLabel3
			// 
			this._ctrLabel3.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabel3, 3);
			this._ctrLabel3.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel3.Location = new System.Drawing.Point(3, 172);
			this._ctrLabel3.Name = "_ctrLabel3";
			this._ctrLabel3.Size = new System.Drawing.Size(218, 24);
			this._ctrLabel3.TabIndex = 102;
			this._ctrLabel3.Text = "Do you have a file or screenshot to send us?";
			this._ctrLabel3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _ctrLabelRequired2
			// 
			this._ctrLabelRequired2.AutoSize = true;
			this._ctrLabelRequired2.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabelRequired2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._ctrLabelRequired2.ForeColor = System.Drawing.Color.Red;
			this._ctrLabelRequired2.Location = new System.Drawing.Point(439, 72);
			this._ctrLabelRequired2.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLabelRequired2.Name = "_ctrLabelRequired2";
			this._ctrLabelRequired2.Size = new System.Drawing.Size(18, 100);
			this._ctrLabelRequired2.TabIndex = 12;
			this._ctrLabelRequired2.Text = "*";
			// 
			// _ctrTextBoxComment
			// 
			this._ctrLayoutContent.SetColumnSpan(this._ctrTextBoxComment, 3);
			this._ctrTextBoxComment.Location = new System.Drawing.Point(3, 75);
			this._ctrTextBoxComment.Name = "_ctrTextBoxComment";
			this._ctrTextBoxComment.Size = new System.Drawing.Size(433, 94);
			this._ctrTextBoxComment.TabIndex = 2;
			this._ctrTextBoxComment.Text = "";
			this._ctrTextBoxComment.TextChanged += new System.EventHandler(this.OnTextBoxComment_TextChanged);
			// 
			// _ctrLabel2
			// 
			this._ctrLabel2.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabel2, 3);
			this._ctrLabel2.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel2.Location = new System.Drawing.Point(3, 48);
			this._ctrLabel2.Name = "_ctrLabel2";
			this._ctrLabel2.Size = new System.Drawing.Size(173, 24);
			this._ctrLabel2.TabIndex = 101;
			this._ctrLabel2.Text = "What is your question or comment?";
			this._ctrLabel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _ctrLabel1
			// 
			this._ctrLabel1.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabel1, 3);
			this._ctrLabel1.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel1.Location = new System.Drawing.Point(3, 0);
			this._ctrLabel1.Name = "_ctrLabel1";
			this._ctrLabel1.Size = new System.Drawing.Size(176, 24);
			this._ctrLabel1.TabIndex = 100;
			this._ctrLabel1.Text = "What do you need assistance with?";
			this._ctrLabel1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _ctrComboBoxAssistanceType
			// 
			this._ctrLayoutContent.SetColumnSpan(this._ctrComboBoxAssistanceType, 3);
			this._ctrComboBoxAssistanceType.DisplayMember = "Display";
			this._ctrComboBoxAssistanceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._ctrComboBoxAssistanceType.FormattingEnabled = true;
			this._ctrComboBoxAssistanceType.Location = new System.Drawing.Point(3, 27);
			this._ctrComboBoxAssistanceType.Name = "_ctrComboBoxAssistanceType";
			this._ctrComboBoxAssistanceType.Size = new System.Drawing.Size(433, 21);
			this._ctrComboBoxAssistanceType.TabIndex = 1;
			this._ctrComboBoxAssistanceType.ValueMember = "Value";
			this._ctrComboBoxAssistanceType.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxAssistanceType_SelectedIndexChanged);
			// 
			// _ctrLabelRequired1
			// 
			this._ctrLabelRequired1.AutoSize = true;
			this._ctrLabelRequired1.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabelRequired1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._ctrLabelRequired1.ForeColor = System.Drawing.Color.Red;
			this._ctrLabelRequired1.Location = new System.Drawing.Point(439, 24);
			this._ctrLabelRequired1.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLabelRequired1.Name = "_ctrLabelRequired1";
			this._ctrLabelRequired1.Size = new System.Drawing.Size(18, 24);
			this._ctrLabelRequired1.TabIndex = 10;
			this._ctrLabelRequired1.Text = "*";
			// 
			// _ctrButtonAttachDetachFile
			// 
			this._ctrButtonAttachDetachFile.Location = new System.Drawing.Point(3, 199);
			this._ctrButtonAttachDetachFile.Name = "_ctrButtonAttachDetachFile";
			this._ctrButtonAttachDetachFile.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonAttachDetachFile.TabIndex = 3;
			this._ctrButtonAttachDetachFile.Text = "Attach File";
			this._ctrButtonAttachDetachFile.UseVisualStyleBackColor = true;
			this._ctrButtonAttachDetachFile.Click += new System.EventHandler(this.OnButtonAttachDetachFile_Click);
			// 
			// _ctrLabel4
			// 
			this._ctrLabel4.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabel4, 3);
			this._ctrLabel4.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel4.Location = new System.Drawing.Point(3, 225);
			this._ctrLabel4.Name = "_ctrLabel4";
			this._ctrLabel4.Size = new System.Drawing.Size(76, 24);
			this._ctrLabel4.TabIndex = 104;
			this._ctrLabel4.Text = "Email Address:";
			this._ctrLabel4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			//
			// _ctrTextBoxEmail
			//
			this._ctrLayoutContent.SetColumnSpan(this._ctrTextBoxEmail, 3);
			this._ctrTextBoxEmail.Location = new System.Drawing.Point(3, 252);
			this._ctrTextBoxEmail.Name = "_ctrTextBoxEmail";
			this._ctrTextBoxEmail.Size = new System.Drawing.Size(433, 20);
			this._ctrTextBoxEmail.TabIndex = 4;
			this._ctrTextBoxEmail.TextChanged += new System.EventHandler(this.OnTextBoxEmail_TextChanged);
			// 
			// _ctrLabel5
			// 
			this._ctrLabel5.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabel5, 3);
			this._ctrLabel5.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel5.Location = new System.Drawing.Point(3, 273);
			this._ctrLabel5.Name = "_ctrLabel5";
			this._ctrLabel5.Size = new System.Drawing.Size(263, 24);
			this._ctrLabel5.TabIndex = 105;
			this._ctrLabel5.Text = "What is your VPN Shield user name (if you have one)?";
			this._ctrLabel5.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _ctrTextBoxUserName
			// 
			this._ctrLayoutContent.SetColumnSpan(this._ctrTextBoxUserName, 3);
			this._ctrTextBoxUserName.Location = new System.Drawing.Point(3, 300);
			this._ctrTextBoxUserName.Name = "_ctrTextBoxUserName";
			this._ctrTextBoxUserName.Size = new System.Drawing.Size(433, 20);
			this._ctrTextBoxUserName.TabIndex = 5;
			// 
			// _ctrCheckBoxStatistics
			// 
			this._ctrCheckBoxStatistics.AutoSize = true;
			this._ctrCheckBoxStatistics.Checked = true;
			this._ctrCheckBoxStatistics.CheckState = System.Windows.Forms.CheckState.Checked;
			this._ctrLayoutContent.SetColumnSpan(this._ctrCheckBoxStatistics, 3);
			this._ctrCheckBoxStatistics.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrCheckBoxStatistics.Location = new System.Drawing.Point(3, 344);
			this._ctrCheckBoxStatistics.Name = "_ctrCheckBoxStatistics";
			this._ctrCheckBoxStatistics.Size = new System.Drawing.Size(194, 18);
			this._ctrCheckBoxStatistics.TabIndex = 6;
			this._ctrCheckBoxStatistics.Text = "Send general connection statistics?";
			this._ctrCheckBoxStatistics.UseVisualStyleBackColor = true;
			// 
			// _ctrLabelAttachedFile
			// 
			this._ctrLabelAttachedFile.AutoSize = true;
			this._ctrLayoutContent.SetColumnSpan(this._ctrLabelAttachedFile, 2);
			this._ctrLabelAttachedFile.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabelAttachedFile.Location = new System.Drawing.Point(103, 196);
			this._ctrLabelAttachedFile.Name = "_ctrLabelAttachedFile";
			this._ctrLabelAttachedFile.Size = new System.Drawing.Size(85, 29);
			this._ctrLabelAttachedFile.TabIndex = 106;
			this._ctrLabelAttachedFile.Text = "No file attached.";
			this._ctrLabelAttachedFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _ctrLoadingLabel
			// 
			this._ctrLayoutContent.SetColumnSpan(this._ctrLoadingLabel, 2);
			this._ctrLoadingLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLoadingLabel.Location = new System.Drawing.Point(200, 365);
			this._ctrLoadingLabel.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLoadingLabel.Name = "_ctrLoadingLabel";
			this._ctrLoadingLabel.Size = new System.Drawing.Size(259, 24);
			this._ctrLoadingLabel.TabIndex = 107;
			this._ctrLoadingLabel.Visible = false;
			// 
			// ContactUsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(465, 424);
			this.Controls.Add(this._ctrLayout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContactUsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Contact Our Support Team";
			this._ctrLayout.ResumeLayout(false);
			this._ctrLayoutContent.ResumeLayout(false);
			this._ctrLayoutContent.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
