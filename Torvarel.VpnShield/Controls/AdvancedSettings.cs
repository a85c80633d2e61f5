/*
 * A settings page that lets the user choose a custom VPN entry from a sorted list and pick a
 * default VPN strategy, saving each change to Settings at once. Each Activate calls Initialize,
 * which reloads entries, refills both combo boxes and then sets their selections from Settings.
 * IsInitialize is held false during that work so the change handlers ignore updates made by code.
 * The handlers write the checkbox, the chosen entry and the strategy back to Settings, and the
 * strategy change also updates the default entries on a background task while a loading indicator
 * shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Controls
{
	public partial class AdvancedSettings : BaseSettings, IWorkflowControl, ILocalizeControl
	{
		/// <summary>
		/// Designer container, disposed in Dispose only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel _ctrLayout;
		private ContactUsLink _ctrContactUsLink;
		private System.Windows.Forms.Label _ctrLabel1;
		private System.Windows.Forms.CheckBox _ctrCheckBoxUseCustomVpn;
		private System.Windows.Forms.ComboBox _ctrComboBoxCustomVpns;
		private System.Windows.Forms.Label _ctrLabel2;
		private System.Windows.Forms.ComboBox _ctrComboBoxVpnTypes;
		private System.Windows.Forms.Label _ctrLabelNotes;

		public AdvancedSettings()
		{
			// Localize must run after this call, because it writes to labels that
			// InitializeComponent creates; the designer texts are then replaced by the localized
			// strings.
			InitializeComponent();
			((ILocalizeControl)this).Localize();
		}

		void ILocalizeControl.Localize()
		{
			_ctrLabel1.Text = Strings.RecommendHelp;
			_ctrLabel2.Text = Strings.PreferredVpnTypeLabel;
			_ctrCheckBoxUseCustomVpn.Text = Strings.UseCustomVpnProvider;
		}

		#region IWorkflowControl

		/// <summary>
		/// Gate read by all three change handlers: false means the control values are being set by
		/// code, so nothing is saved.
		/// </summary>
		public bool IsInitialize { get; set; }

		public void Initialize()
		{
			// Held false through the list refills as well, so any SelectedIndexChanged raised
			// while items are cleared and added is ignored.
			IsInitialize = false;
			// Entries are reloaded before the lists are filled, so each Activate shows current
			// data.
			Data.ResetEntries();
			InitCustomVpns();
			InitStrategies();
			InitUi();
			IsInitialize = true;
		}

		public void Activate()
		{
			Initialize();
		}

		/// <summary>
		/// Nothing is saved on leaving, since each handler saves its own change immediately.
		/// </summary>
		public void Deactivate() { }

		public void DoAction(string action) { }

		#endregion

		#region private

		/// <summary>
		/// Entries are added as objects rather than text, so InitUi can select Data.CustomEntry by
		/// equality; sorting ignores case, so "beta" and "Alpha" appear as Alpha, beta.
		/// </summary>
		private void InitCustomVpns()
		{
			_ctrComboBoxCustomVpns.Items.Clear();
			if (Data.CustomEntries.IsNotEmpty())
			{
				var customEntries = Data.CustomEntries
					.OrderBy(item => item.Name, StringComparer.InvariantCultureIgnoreCase)
					.ToArray();
				_ctrComboBoxCustomVpns.Items.AddRange(customEntries);
			}
		}

		private void InitStrategies()
		{
			// One PairRecord per enum value, ordered by its name text rather than by its numeric
			// value.
			var items = Enum.GetValues(typeof(VpnStrategyUi))
				.Cast<VpnStrategyUi>()
				.Select(item => new PairRecord(item, item.ToString()))
				.OrderBy(item => item.Display, StringComparer.InvariantCultureIgnoreCase)
				.ToArray();
			_ctrComboBoxVpnTypes.Items.Clear();
			_ctrComboBoxVpnTypes.Items.AddRange(items);
		}

		private void InitUi()
		{
			// The flag stays false while controls are set so the SelectedIndexChanged handlers
			// skip their work, and finally resets it to true even if a step throws.
			IsInitialize = false;
			try
			{
				// With no custom entries the option is forced off and saved, so a stale
				// UseCustomVpn flag cannot remain set.
				if (Data.CustomEntries.IsEmpty())
				{
					_ctrCheckBoxUseCustomVpn.Enabled = false;
					_ctrCheckBoxUseCustomVpn.Checked = false;
					_ctrComboBoxCustomVpns.Enabled = false;
					Settings.UseCustomVpn = false;
					Settings.Save();
				}
				else
				{
					_ctrCheckBoxUseCustomVpn.Enabled = true;
					// The checkbox is cleared first and set only when the setting is on; its
					// CheckedChanged handler returns early because IsInitialize is false here.
					_ctrCheckBoxUseCustomVpn.Checked = false;
					_ctrComboBoxCustomVpns.Enabled = false;
					if (Settings.UseCustomVpn)
					{
						_ctrCheckBoxUseCustomVpn.Checked = true;
						_ctrComboBoxCustomVpns.Enabled = true;
					}
					// When the stored entry is not in the list, the first entry from Data (not the
					// sorted first) becomes the custom VPN.
					_ctrComboBoxCustomVpns.SelectedItem = Data.CustomEntry;
					if (_ctrComboBoxCustomVpns.SelectedItem == null)
					{
						Settings.DefineCustomVpn(Data.CustomEntries.First().Id);
						_ctrComboBoxCustomVpns.SelectedItem = Data.CustomEntry;
					}
				}
				var strategy = Settings.DefaultVpnStrategy;
				// First throws if the saved strategy has no item, so every VpnStrategyUi value
				// saved in Settings must appear in the list InitStrategies builds.
				_ctrComboBoxVpnTypes.SelectedItem = _ctrComboBoxVpnTypes.Items.Cast<PairRecord>().First(item => object.Equals(item.Value, strategy));
			}
			finally
			{				
				IsInitialize = true;
			}
		}

		private void OnCheckBoxCustomVpn_CheckedChanged(object sender, EventArgs e)
		{
			if (!IsInitialize)
				return;
			// The list is usable only while the option is checked.
			_ctrComboBoxCustomVpns.Enabled = _ctrCheckBoxUseCustomVpn.Checked;
			Settings.UseCustomVpn = _ctrCheckBoxUseCustomVpn.Checked;
			Settings.Save();
		}

		private void OnComboBoxVpns_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!IsInitialize)
				return;
			var entry = _ctrComboBoxCustomVpns.SelectedItem as VpnEntry;
			// Null when nothing is selected, for example after the items are cleared, and then
			// nothing is saved.
			if (entry == null)
				return;
			Settings.DefineCustomVpn(entry.Id);
			Settings.Save();
		}

		private void OnComboBoxVpnTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!IsInitialize)
				return;
			var item = _ctrComboBoxVpnTypes.SelectedItem as PairRecord;
			if (item == null)
				return;
			// The enum is carried as an int so the task can cast it to VpnStrategy for the entries
			// and back to VpnStrategyUi for the setting, which relies on both enums sharing
			// numeric values.
			var strategy = (int)item.Value;
			try
			{
				this.ToggleLoading(true);
				// Waiting blocks the UI thread for up to WaitToTaskTimeout; a timeout does not
				// throw, so the save may still finish after loading is turned off, and the task is
				// disposed only once it has finished.
				var task = Task.Factory.StartNew(() => { 
					DataManager.UpdateDefaultEntriesStrategy((VpnStrategy)strategy);
					Settings.DefaultVpnStrategy = (VpnStrategyUi)strategy;
					Settings.Save();
				});
				if (task.Wait(Settings.WaitToTaskTimeout))
					task.Dispose();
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
				// Runs on success, on timeout and on a handled failure, so the loading state never
				// stays on.
				this.ToggleLoading(false);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ctrLayout = new System.Windows.Forms.TableLayoutPanel();
			this._ctrLabel1 = new System.Windows.Forms.Label();
			this._ctrContactUsLink = new Torvarel.VpnShield.Controls.ContactUsLink();
			this._ctrCheckBoxUseCustomVpn = new System.Windows.Forms.CheckBox();
			this._ctrComboBoxCustomVpns = new System.Windows.Forms.ComboBox();
			this._ctrLabel2 = new System.Windows.Forms.Label();
			this._ctrComboBoxVpnTypes = new System.Windows.Forms.ComboBox();
			this._ctrLabelNotes = new System.Windows.Forms.Label();
			this._ctrLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ctrLayout
			// 
			this._ctrLayout.ColumnCount = 2;
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
			this._ctrLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.Controls.Add(this._ctrLabel1, 0, 0);
			this._ctrLayout.Controls.Add(this._ctrContactUsLink, 0, 7);
			this._ctrLayout.Controls.Add(this._ctrCheckBoxUseCustomVpn, 0, 1);
			this._ctrLayout.Controls.Add(this._ctrComboBoxCustomVpns, 0, 2);
			this._ctrLayout.Controls.Add(this._ctrLabel2, 0, 4);
			this._ctrLayout.Controls.Add(this._ctrComboBoxVpnTypes, 0, 5);
			this._ctrLayout.Controls.Add(this._ctrLabelNotes, 0, 6);
			this._ctrLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLayout.Location = new System.Drawing.Point(0, 0);
			this._ctrLayout.Name = "_ctrLayout";
			this._ctrLayout.RowCount = 8;
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ctrLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this._ctrLayout.Size = new System.Drawing.Size(470, 216);
			this._ctrLayout.TabIndex = 0;
			// 
			// _ctrLabel1
			// 
			this._ctrLayout.SetColumnSpan(this._ctrLabel1, 2);
			this._ctrLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrLabel1.Location = new System.Drawing.Point(3, 0);
			this._ctrLabel1.Name = "_ctrLabel1";
			this._ctrLabel1.Size = new System.Drawing.Size(464, 50);
			this._ctrLabel1.TabIndex = 1;
			this._ctrLabel1.Text = "While we recommend using our own VPN Shield subscription service, you can use your own existing VPN service instead. To do this, check the box below and select your service from the list.";
			// 
			// _ctrContactUsLink
			// 
			this._ctrContactUsLink.BackColor = System.Drawing.Color.Transparent;
			this._ctrLayout.SetColumnSpan(this._ctrContactUsLink, 2);
			this._ctrContactUsLink.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ctrContactUsLink.Location = new System.Drawing.Point(3, 197);
			this._ctrContactUsLink.Name = "_ctrContactUsLink";
			this._ctrContactUsLink.Size = new System.Drawing.Size(464, 16);
			this._ctrContactUsLink.TabIndex = 0;
			// 
			// _ctrCheckBoxUseCustomVpn
			// 
			this._ctrCheckBoxUseCustomVpn.AutoSize = true;
			this._ctrLayout.SetColumnSpan(this._ctrCheckBoxUseCustomVpn, 2);
			this._ctrCheckBoxUseCustomVpn.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrCheckBoxUseCustomVpn.Location = new System.Drawing.Point(3, 53);
			this._ctrCheckBoxUseCustomVpn.Name = "_ctrCheckBoxUseCustomVpn";
			this._ctrCheckBoxUseCustomVpn.Size = new System.Drawing.Size(157, 16);
			this._ctrCheckBoxUseCustomVpn.TabIndex = 2;
			this._ctrCheckBoxUseCustomVpn.Text = "Use a custom VPN provider";
			this._ctrCheckBoxUseCustomVpn.UseVisualStyleBackColor = true;
			this._ctrCheckBoxUseCustomVpn.CheckedChanged += new System.EventHandler(this.OnCheckBoxCustomVpn_CheckedChanged);
			// 
			// _ctrComboBoxCustomVpns
			// 
			this._ctrLayout.SetColumnSpan(this._ctrComboBoxCustomVpns, 2);
			this._ctrComboBoxCustomVpns.DisplayMember = "Name";
			this._ctrComboBoxCustomVpns.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrComboBoxCustomVpns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._ctrComboBoxCustomVpns.FormattingEnabled = true;
			this._ctrComboBoxCustomVpns.Location = new System.Drawing.Point(3, 75);
			this._ctrComboBoxCustomVpns.Name = "_ctrComboBoxCustomVpns";
			this._ctrComboBoxCustomVpns.Size = new System.Drawing.Size(248, 21);
			this._ctrComboBoxCustomVpns.TabIndex = 3;
			this._ctrComboBoxCustomVpns.ValueMember = "Id";
			this._ctrComboBoxCustomVpns.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxVpns_SelectedIndexChanged);
			// 
			// _ctrLabel2
			// 
			this._ctrLabel2.AutoSize = true;
			this._ctrLayout.SetColumnSpan(this._ctrLabel2, 2);
			this._ctrLabel2.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabel2.Location = new System.Drawing.Point(3, 108);
			this._ctrLabel2.Name = "_ctrLabel2";
			this._ctrLabel2.Size = new System.Drawing.Size(242, 20);
			this._ctrLabel2.TabIndex = 4;
			this._ctrLabel2.Text = "Preferred VPN type (VPN Shield connection only):";
			this._ctrLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _ctrComboBoxVpnTypes
			// 
			this._ctrComboBoxVpnTypes.DisplayMember = "Display";
			this._ctrComboBoxVpnTypes.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrComboBoxVpnTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._ctrComboBoxVpnTypes.FormattingEnabled = true;
			this._ctrComboBoxVpnTypes.Location = new System.Drawing.Point(3, 131);
			this._ctrComboBoxVpnTypes.Name = "_ctrComboBoxVpnTypes";
			this._ctrComboBoxVpnTypes.Size = new System.Drawing.Size(124, 21);
			this._ctrComboBoxVpnTypes.TabIndex = 5;
			this._ctrComboBoxVpnTypes.ValueMember = "Value";
			this._ctrComboBoxVpnTypes.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxVpnTypes_SelectedIndexChanged);
			// 
			// _ctrLabelNotes
			// 
			this._ctrLabelNotes.AutoSize = true;
			this._ctrLayout.SetColumnSpan(this._ctrLabelNotes, 2);
			this._ctrLabelNotes.Dock = System.Windows.Forms.DockStyle.Left;
			this._ctrLabelNotes.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this._ctrLabelNotes.Location = new System.Drawing.Point(3, 154);
			this._ctrLabelNotes.Name = "_ctrLabelNotes";
			this._ctrLabelNotes.Size = new System.Drawing.Size(0, 40);
			this._ctrLabelNotes.TabIndex = 6;
			this._ctrLabelNotes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AdvancedSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._ctrLayout);
			this.Name = "AdvancedSettings";
			this.Size = new System.Drawing.Size(470, 216);
			this._ctrLayout.ResumeLayout(false);
			this._ctrLayout.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
