using System;
using System.Windows.Forms;

namespace Torvarel.VpnShield.Controls
{
	partial class RecoverPasswordDialog
	{
		// Form fields
		/// <summary>
		/// Наборы компонентов, необходимых дизайнеру.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private TableLayoutPanel _ctrLayout;
		private Label _ctrLabel1;
		private Label _ctrLabel2;
		private Button _ctrButtonSubmit;
		private Button _ctrButtonCancel;
		private TextBox _ctrTextBoxEmail;
		private LoadingLabel _ctrLoadingLabel;
		private RequiredLabel _ctrReqLabelEmail;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecoverPasswordDialog));
			this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
			this._ctrLabel1 = new System.Windows.Forms.Label();
			this._ctrLabel2 = new System.Windows.Forms.Label();
			this._ctrButtonSubmit = new System.Windows.Forms.Button();
			this._ctrButtonCancel = new System.Windows.Forms.Button();
			this._ctrTextBoxEmail = new System.Windows.Forms.TextBox();
			this._ctrLoadingLabel = new Torvarel.VpnShield.Controls.LoadingLabel();
			this._ctrReqLabelEmail = new Torvarel.VpnShield.Controls.RequiredLabel();
			this._ctrLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ctrLayout
			// 
			this._ctrLayout.ColumnCount = 6;
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._ctrLayout.Controls.Add(this._ctrLabel1, 0, 0);
			this._ctrLayout.Controls.Add(this._ctrLabel2, 1, 1);
			this._ctrLayout.Controls.Add(this._ctrButtonSubmit, 3, 3);
			this._ctrLayout.Controls.Add(this._ctrButtonCancel, 4, 3);
			this._ctrLayout.Controls.Add(this._ctrTextBoxEmail, 2, 1);
			this._ctrLayout.Controls.Add(this._ctrLoadingLabel, 2, 2);
			this._ctrLayout.Controls.Add(this._ctrReqLabelEmail, 5, 1);
			this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLayout.Location = new System.Drawing.Point(0, 0);
			this._ctrLayout.Name = "_ctrLayout";
			this._ctrLayout.RowCount = 4;
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this._ctrLayout.Size = new System.Drawing.Size(374, 129);
			this._ctrLayout.TabIndex = 99;
			// 
			// _ctrLabel1
			// 
			this._ctrLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLabel1.Location = new System.Drawing.Point(3, 0);
			this._ctrLabel1.Name = "_ctrLabel1";
			this._ctrLayout.SetColumnSpan(this._ctrLabel1, 5);
			this._ctrLabel1.Padding = new System.Windows.Forms.Padding(3);
			this._ctrLabel1.Size = new System.Drawing.Size(348, 47);
			this._ctrLabel1.TabIndex = 100;
			this._ctrLabel1.Text = "To recover your account information please provide the email address you specifi" +
    "ed during registration.";
			// 
			// _ctrLabel2
			// 
			this._ctrLabel2.AutoSize = true;
			this._ctrLabel2.Dock = System.Windows.Forms.DockStyle.Right;
			this._ctrLabel2.Location = new System.Drawing.Point(68, 47);
			this._ctrLabel2.Name = "_ctrLabel2";
			this._ctrLabel2.Size = new System.Drawing.Size(35, 26);
			this._ctrLabel2.TabIndex = 101;
			this._ctrLabel2.Text = "Email:";
			this._ctrLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _ctrButtonSubmit
			// 
			this._ctrButtonSubmit.Enabled = false;
			this._ctrButtonSubmit.Location = new System.Drawing.Point(185, 102);
			this._ctrButtonSubmit.Name = "_ctrButtonSubmit";
			this._ctrButtonSubmit.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonSubmit.TabIndex = 1;
			this._ctrButtonSubmit.Text = "Submit";
			this._ctrButtonSubmit.UseVisualStyleBackColor = true;
			this._ctrButtonSubmit.Click += new System.EventHandler(this.OnButtonSubmit_Click);
			// 
			// _ctrButtonCancel
			// 
			this._ctrLayout.SetColumnSpan(this._ctrButtonCancel, 2);
			this._ctrButtonCancel.Location = new System.Drawing.Point(281, 102);
			this._ctrButtonCancel.Name = "_ctrButtonCancel";
			this._ctrButtonCancel.Size = new System.Drawing.Size(90, 23);
			this._ctrButtonCancel.TabIndex = 2;
			this._ctrButtonCancel.Text = "Cancel";
			this._ctrButtonCancel.UseVisualStyleBackColor = true;
			this._ctrButtonCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
			// 
			// _ctrTextBoxEmail
			// 
			this._ctrLayout.SetColumnSpan(this._ctrTextBoxEmail, 3);
			this._ctrTextBoxEmail.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrTextBoxEmail.Location = new System.Drawing.Point(109, 50);
			this._ctrTextBoxEmail.Name = "_ctrTextBoxEmail";
			this._ctrTextBoxEmail.Size = new System.Drawing.Size(242, 20);
			this._ctrTextBoxEmail.TabIndex = 0;
			this._ctrTextBoxEmail.TextChanged += new System.EventHandler(this.OnTextBoxEmail_TextChanged);
			this._ctrTextBoxEmail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxEmail_KeyPress);
			// 
			// _ctrLoadingLabel
			// 
			this._ctrLayout.SetColumnSpan(this._ctrLoadingLabel, 3);
			this._ctrLoadingLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLoadingLabel.Location = new System.Drawing.Point(106, 73);
			this._ctrLoadingLabel.Margin = new System.Windows.Forms.Padding(0);
			this._ctrLoadingLabel.Name = "_ctrLoadingLabel";
			this._ctrLoadingLabel.Size = new System.Drawing.Size(202, 26);
			this._ctrLoadingLabel.TabIndex = 102;
			this._ctrLoadingLabel.Visible = false;
			// 
			// _ctrReqLabelEmail
			// 
			this._ctrReqLabelEmail.Location = new System.Drawing.Point(354, 47);
			this._ctrReqLabelEmail.Margin = new System.Windows.Forms.Padding(0);
			this._ctrReqLabelEmail.Name = "_ctrReqLabelEmail";
			this._ctrReqLabelEmail.Size = new System.Drawing.Size(18, 24);
			this._ctrReqLabelEmail.TabIndex = 103;
			this._ctrReqLabelEmail.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// RecoverPasswordDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(374, 129);
			this.Controls.Add(this._ctrLayout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecoverPasswordDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Account Recovery";
			this._ctrLayout.ResumeLayout(false);
			this._ctrLayout.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
