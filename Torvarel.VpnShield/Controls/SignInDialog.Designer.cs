using System;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
	partial class SignInDialog
	{
		// Form fields
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TableLayoutPanel _ctrLayout;
		private Label _ctrLabel1;
		private Label _ctrLabel2;
		private Label _ctrLabel3;
		private Button _ctrButtonSignUp;
		private Button _ctrButtonSignIn;
		private Button _ctrButtonCancel;
		private TextBox _ctrTextBoxUserName;
		private TextBox _ctrTextBoxPassword;
		private Label _ctrLinkForgot;
		private LoadingLabel _ctrLoadingLabel;
		private RequiredLabel _ctrRequiredLabelUserName;
		private RequiredLabel _ctrRequiredLabelPassword;

		// Methods
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">Истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignInDialog));
			this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
			this._ctrLabel1 = new System.Windows.Forms.Label();
			this._ctrLabel2 = new System.Windows.Forms.Label();
			this._ctrLabel3 = new System.Windows.Forms.Label();
			this._ctrButtonSignUp = new System.Windows.Forms.Button();
			this._ctrButtonSignIn = new System.Windows.Forms.Button();
			this._ctrButtonCancel = new System.Windows.Forms.Button();
			this._ctrTextBoxUserName = new System.Windows.Forms.TextBox();
			this._ctrTextBoxPassword = new System.Windows.Forms.TextBox();
			this._ctrLinkForgot = new System.Windows.Forms.Label();
			this._ctrLoadingLabel = new Torvarel.VpnShield.Controls.LoadingLabel();
			this._ctrRequiredLabelUserName = new Torvarel.VpnShield.Controls.RequiredLabel();
			this._ctrRequiredLabelPassword = new Torvarel.VpnShield.Controls.RequiredLabel();
			this._ctrLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ctrLayout
			// 
			this._ctrLayout.ColumnCount = 6;
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 113F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._ctrLayout.Controls.Add(this._ctrLabel1, 0, 0);
			this._ctrLayout.Controls.Add(this._ctrLabel2, 1, 1);
			this._ctrLayout.Controls.Add(this._ctrLabel3, 1, 2);
			this._ctrLayout.Controls.Add(this._ctrButtonSignUp, 0, 5);
			this._ctrLayout.Controls.Add(this._ctrButtonSignIn, 3, 5);
			this._ctrLayout.Controls.Add(this._ctrButtonCancel, 4, 5);
			this._ctrLayout.Controls.Add(this._ctrTextBoxUserName, 2, 1);
			this._ctrLayout.Controls.Add(this._ctrTextBoxPassword, 2, 2);
			this._ctrLayout.Controls.Add(this._ctrLinkForgot, 2, 3);
			this._ctrLayout.Controls.Add(this._ctrLoadingLabel, 2, 4);
			this._ctrLayout.Controls.Add(this._ctrRequiredLabelUserName, 5, 1);
			this._ctrLayout.Controls.Add(this._ctrRequiredLabelPassword, 5, 2);
			this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLayout.Location = new System.Drawing.Point(0, 0);
			this._ctrLayout.Name = "_ctrLayout";
			this._ctrLayout.RowCount = 6;
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this._ctrLayout.Size = new System.Drawing.Size(374, 156);
			this._ctrLayout.TabIndex = 0;
			// 
			// _ctrLabel1
			// 
			this._ctrLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLabel1.Location = new System.Drawing.Point(3, 0);
			this._ctrLabel1.Name = "_ctrLabel1";
			this._ctrLayout.SetColumnSpan(this._ctrLabel1, 4);
			this._ctrLabel1.Size = new System.Drawing.Size(227, 30);
			this._ctrLabel1.TabIndex = 0;
			this._ctrLabel1.Text = "Sign in with your VPN Shield account.";
			this._ctrLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _ctrLabel2
			// 
			this._ctrLabel2.AutoSize = true;
			this._ctrLabel2.Dock = System.Windows.Forms.DockStyle.Right;
			this._ctrLabel2.Location = new System.Drawing.Point(55, 30);
			this._ctrLabel2.Name = "_ctrLabel2";
			this._ctrLabel2.Size = new System.Drawing.Size(63, 26);
			this._ctrLabel2.TabIndex = 1;
			this._ctrLabel2.Text = "User Name:";
			this._ctrLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _ctrLabel3
			// 
			this._ctrLabel3.AutoSize = true;
			this._ctrLabel3.Dock = System.Windows.Forms.DockStyle.Right;
			this._ctrLabel3.Location = new System.Drawing.Point(62, 56);
			this._ctrLabel3.Name = "_ctrLabel3";
			this._ctrLabel3.Size = new System.Drawing.Size(56, 26);
			this._ctrLabel3.TabIndex = 2;
			this._ctrLabel3.Text = "Password:";
			this._ctrLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _ctrButtonSignUp
			// 
			this._ctrLayout.SetColumnSpan(this._ctrButtonSignUp, 2);
			this._ctrButtonSignUp.Location = new System.Drawing.Point(3, 129);
			this._ctrButtonSignUp.Name = "_ctrButtonSignUp";
			this._ctrButtonSignUp.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonSignUp.TabIndex = 3;
			this._ctrButtonSignUp.Text = "Sign Up";
			this._ctrButtonSignUp.UseVisualStyleBackColor = true;
			this._ctrButtonSignUp.Click += new System.EventHandler(this.OnButtonSignUp_Click);
			// 
			// _ctrButtonSignIn
			// 
			this._ctrButtonSignIn.Enabled = false;
			this._ctrButtonSignIn.Location = new System.Drawing.Point(185, 129);
			this._ctrButtonSignIn.Name = "_ctrButtonSignIn";
			this._ctrButtonSignIn.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonSignIn.TabIndex = 4;
			this._ctrButtonSignIn.Text = "Sign In";
			this._ctrButtonSignIn.UseVisualStyleBackColor = true;
			this._ctrButtonSignIn.Click += new System.EventHandler(this.OnButtonSignIn_Click);
			// 
			// _ctrButtonCancel
			// 
			this._ctrLayout.SetColumnSpan(this._ctrButtonCancel, 2);
			this._ctrButtonCancel.Location = new System.Drawing.Point(281, 129);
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
			this._ctrTextBoxUserName.Location = new System.Drawing.Point(124, 33);
			this._ctrTextBoxUserName.Name = "_ctrTextBoxUserName";
			this._ctrTextBoxUserName.Size = new System.Drawing.Size(227, 20);
			this._ctrTextBoxUserName.TabIndex = 0;
			this._ctrTextBoxUserName.TextChanged += new System.EventHandler(this.OnTextBox_TextChanged);
			this._ctrTextBoxUserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
			// 
			// _ctrTextBoxPassword
			// 
			this._ctrLayout.SetColumnSpan(this._ctrTextBoxPassword, 3);
			this._ctrTextBoxPassword.Location = new System.Drawing.Point(124, 59);
			this._ctrTextBoxPassword.Name = "_ctrTextBoxPassword";
			this._ctrTextBoxPassword.Size = new System.Drawing.Size(227, 20);
			this._ctrTextBoxPassword.TabIndex = 1;
			this._ctrTextBoxPassword.UseSystemPasswordChar = true;
			this._ctrTextBoxPassword.TextChanged += new System.EventHandler(this.OnTextBox_TextChanged);
			this._ctrTextBoxPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBox_KeyPress);
			// 
			// _ctrLinkForgot
			// 
			this._ctrLinkForgot.AutoSize = true;
			this._ctrLayout.SetColumnSpan(this._ctrLinkForgot, 3);
			this._ctrLinkForgot.Cursor = System.Windows.Forms.Cursors.Hand;
			this._ctrLinkForgot.Dock = System.Windows.Forms.DockStyle.Right;
			this._ctrLinkForgot.ForeColor = System.Drawing.Color.Blue;
			this._ctrLinkForgot.Location = new System.Drawing.Point(173, 82);
			this._ctrLinkForgot.Name = "_ctrLinkForgot";
			this._ctrLinkForgot.Size = new System.Drawing.Size(178, 18);
			this._ctrLinkForgot.TabIndex = 2;
			this._ctrLinkForgot.TabStop = true;
			this._ctrLinkForgot.Text = "Forgot your user name or password?";
			this._ctrLinkForgot.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this._ctrLinkForgot.Click += new System.EventHandler(this.OnForgotPassword_Click);
			// 
			// _ctrLoadingLabel
			// 
			this._ctrLayout.SetColumnSpan(this._ctrLoadingLabel, 3);
			this._ctrLoadingLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLoadingLabel.Location = new System.Drawing.Point(121, 100);
			this._ctrLoadingLabel.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLoadingLabel.Name = "_ctrLoadingLabel";
			this._ctrLoadingLabel.Size = new System.Drawing.Size(225, 26);
			this._ctrLoadingLabel.TabIndex = 6;
			this._ctrLoadingLabel.Visible = false;
			// 
			// _ctrRequiredLabelUserName
			// 
			this._ctrRequiredLabelUserName.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrRequiredLabelUserName.Location = new System.Drawing.Point(354, 30);
			this._ctrRequiredLabelUserName.Margin = new System.Windows.Forms.Padding(0);
			this._ctrRequiredLabelUserName.Name = "_ctrRequiredLabelUserName";
			this._ctrRequiredLabelUserName.Size = new System.Drawing.Size(18, 26);
			this._ctrRequiredLabelUserName.TabIndex = 7;
			this._ctrRequiredLabelUserName.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// _ctrRequiredLabelPassword
			// 
			this._ctrRequiredLabelPassword.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrRequiredLabelPassword.Location = new System.Drawing.Point(354, 56);
			this._ctrRequiredLabelPassword.Margin = new System.Windows.Forms.Padding(0);
			this._ctrRequiredLabelPassword.Name = "_ctrRequiredLabelPassword";
			this._ctrRequiredLabelPassword.Size = new System.Drawing.Size(18, 26);
			this._ctrRequiredLabelPassword.TabIndex = 8;
			this._ctrRequiredLabelPassword.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// SignInDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(374, 156);
			this.Controls.Add(this._ctrLayout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SignInDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sign In";
			this._ctrLayout.ResumeLayout(false);
			this._ctrLayout.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
