using System.Windows.Forms;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// Represents base dialog form with the services the dialogs use.
    /// </summary>
    public class BaseDialog : Form
    {
        private IDataService _data;
        protected IDataService Data { get { return _data ?? (_data = VsServicesLocator.GetService<IDataService>()); } }

        private ISettingsService _settings;
        protected ISettingsService Settings { get { return _settings ?? (_settings = VsServicesLocator.GetService<ISettingsService>()); } }

        private ITorvarelApiService _torvarelApi;
        protected ITorvarelApiService TorvarelApi { get { return _torvarelApi ?? (_torvarelApi = VsServicesLocator.GetService<ITorvarelApiService>()); } }

        /// <summary>
        /// Closes the dialog with the result.
        /// </summary>
        protected void Close(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
    }
}
