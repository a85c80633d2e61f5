using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

namespace Torvarel.VpnShield.Controls
{
    public partial class CompanyLink : UserControl
	{
        #region Ctor

        public CompanyLink()
        {
            InitializeComponent();

            Localize();
        }

        #endregion
        #region Temporary

        private void Localize()
        {
            var copyRights = string.Format(CultureInfo.InvariantCulture, Strings.CompanyRightsTpl, DateTime.Now.Year);
            var company = "www.vendor-home.example";

            _ctrLinkCompany.Text = string.Format(CultureInfo.InvariantCulture, "{0} {1}", copyRights, company);

            var link = _ctrLinkCompany.Links[0];

            link.Start = copyRights.Length + 1;
            link.Length = company.Length;
            link.LinkData = copyRights;
        }

        #endregion
        #region Events Handlers: Forms | Events | Other

        void OnLinkCompany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The using block disposes the returned Process object at once, while the started
            // process keeps running.
            using (Process.Start("http://www.vendor-home.example/")) { }
        }

        #endregion
	}
}
