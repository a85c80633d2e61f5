/*
 * Gives settings controls access to application services that are resolved lazily. Each property
 * asks VsServicesLocator for its service on first read and keeps the result in its backing field,
 * so later reads reuse it.
 */
using System.Windows.Forms;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// Represents base settings control.
    /// </summary>
    public class BaseSettings : UserControl
    {
        private static IDataService _data;
        protected IDataService Data { get { return _data ?? (_data = VsServicesLocator.GetService<IDataService>()); } }

        private static ISettingsService _settings;
        protected ISettingsService Settings { get { return _settings ?? (_settings = VsServicesLocator.GetService<ISettingsService>()); } }

        private static IDataManagerService _dataManager;
        protected IDataManagerService DataManager { get { return _dataManager ?? (_dataManager = VsServicesLocator.GetService<IDataManagerService>()); } }

        private static IAppStateService _appState;
        protected IAppStateService State { get { return _appState ?? (_appState = VsServicesLocator.GetService<IAppStateService>()); } }

        /// <summary>
        /// Unlike the four static fields above, which every BaseSettings instance shares, this
        /// cache belongs to each instance, so each control resolves the API service on its own
        /// first access.
        /// </summary>
        private ITorvarelApiService _torvarelApi;
        protected ITorvarelApiService TorvarelApi { get { return _torvarelApi ?? (_torvarelApi = VsServicesLocator.GetService<ITorvarelApiService>()); } }
    }
}
