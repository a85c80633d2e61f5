using System;
using System.Threading;

using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;
using Torvarel.VpnShield.ServicesCommunicator;


namespace Torvarel.VpnShield.Tools.Services
{
  /// <summary>
  /// Registered with the service locator under ITorvarelApiService; the three settings, data and
  /// manager services are looked up on every access, never cached.
  /// </summary>
  [VsService(typeof(ITorvarelApiService), typeof(TorvarelApiService))]
  public class TorvarelApiService : ITorvarelApiService
  {
    #region Private Properties
    private static ISettingsService Settings => VsServicesLocator.GetService<ISettingsService>();

    private static IDataService Data => VsServicesLocator.GetService<IDataService>();

    private static IDataManagerService DataManager => VsServicesLocator.GetService<IDataManagerService>();
    #endregion


    #region Account management
    #region User Logged In
    /// <summary>
    /// Occurs when the new user logged in to the app.
    /// </summary>
    public event EventHandler<GenericEventArgs<string>> OnUserLogIn;

    /// <summary>
    /// Raises the UserLogIn event.
    /// </summary>
    /// <param name="data">Login of the logged-in user.</param>
    private void FireUserLogIn(string data)
    {
      var userLogIn = OnUserLogIn;
      if (userLogIn != null)
      {
        try
        {
          // Handlers run on a thread-pool thread, so subscribers must marshal to the UI thread
          // themselves; the catch only covers queueing, not exceptions thrown by handlers.
          ThreadPool.QueueUserWorkItem(state => userLogIn(this, new GenericEventArgs<string>(data)));
        }
        catch (Exception ex)
        {
          VsLogger.Warning("AppStateService.FireUserLogIn: {0}", ex);
        }
      }
    }
    #endregion


    #region User Logged Out
    /// <summary>
    /// Occurs when the user is logged out from the app.
    /// </summary>
    public event EventHandler<GenericEventArgs<string>> OnUserLogOut;

    /// <summary>
    /// Raises the UserLogOut event.
    /// </summary>
    private void FireUserLogOut()
    {
      var userLogOut = OnUserLogOut;
      if (userLogOut != null)
      {
        try
        {
          // Raised on a pool thread with empty event args; subscribers get no login here.
          ThreadPool.QueueUserWorkItem(state => userLogOut(this, new GenericEventArgs<string>()));
        }
        catch (Exception ex)
        {
          VsLogger.Warning("AppStateService.FireUserLogOut: {0}", ex);
        }
      }
    }
    #endregion


    #region Subscription Information Loaded
    /// <summary>
    /// Occurs when the user's account subscription information is loaded.
    /// </summary>
    public event EventHandler<GenericEventArgs<Subscription>> OnSubscribeLoaded;

    /// <summary>
    /// Raises the SubscribeLoaded event.
    /// </summary>
    /// <param name="data">Subscription information.</param>
    private void FireSubscribeLoaded(Subscription data)
    {
      var subscribeLoaded = OnSubscribeLoaded;
      if (subscribeLoaded != null)
      {
        try
        {
          // The same Subscription object passed to the caller is handed to handlers on another
          // thread.
          ThreadPool.QueueUserWorkItem(state => subscribeLoaded(this, new GenericEventArgs<Subscription>(data)));
        }
        catch (Exception ex)
        {
          VsLogger.Warning("AppStateService.FireSubscribeLoaded: {0}", ex);
        }
      }
    }
    #endregion


    /// <summary>
    /// Registers the account in system.
    /// </summary>
    /// <param name="login">The user login.</param>
    /// <param name="password">The user password.</param>
    /// <param name="email">The user e-mail.</param>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool Register(string login, string password, string email, ref Error error)
    {
      // Throws VsException when the network is down, before any stored account data is touched.
      this.ValidateNetworkAvailability();

      // Stored account and profile are wiped and saved before the server call, so a failed
      // registration still leaves the user signed out with no profile.
      Settings.AccLogin = null;
      Settings.AccEmail = null;
      Settings.AccSessionId = null;
      Settings.DefaultProfile = null;
      Settings.DefaultProfileHash = null;
      Settings.Save();

      var response = VsServicesLocator.GetService<IVpnApiServer>().Register(login, password, email);
      if (response.IsNotValid())
      {
        VsLogger.Error("AppStateService.Register Error:\r\n\tUser: {0}\r\n\tError: {1}", login, error = response.Error);

        return false;
      }

      // Login, e-mail and token are stored only after a valid response, and then the log-in event
      // is raised.
      Settings.AccLogin = login;
      Settings.AccEmail = email;
      Settings.AccSessionId = response.Data.Token;

      Settings.Save();

      this.FireUserLogIn(login);

      return true;
    }

    /// <summary>
    /// Performs user login.
    /// </summary>
    /// <param name="login">The user login.</param>
    /// <param name="password">The user password.</param>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool Login(string login, string password, ref Error error)
    {
      this.ValidateNetworkAvailability();

      // AccEmail is kept here, unlike Register; only login, session and profile are cleared, and
      // they stay cleared if the login fails.
      Settings.AccLogin = null;
      Settings.AccSessionId = null;
      Settings.DefaultProfile = null;
      Settings.DefaultProfileHash = null;
      Settings.Save();

      var response = VsServicesLocator.GetService<IVpnApiServer>().Login(login, password);
      if (response.IsNotValid())
      {
        VsLogger.Error("AppStateService.Login Error:\r\n\tUser: {0}\r\n\tError: {1}", login, error = response.Error);

        return false;
      }

      Settings.AccLogin = login;
      Settings.AccSessionId = response.Data.Token;

      Settings.Save();

      this.FireUserLogIn(login);

      return true;
    }

    /// <summary>
    /// Logout the user.
    /// </summary>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool Logout(ref string error)
    {
      this.ValidateNetworkAvailability();

      // Logout needs the stored session token; if the server rejects it, nothing local is cleared
      // and the user stays signed in.
      var response = VsServicesLocator.GetService<IVpnApiServer>().Logout(Settings.AccSessionId);
      if (response.IsNotValid())
      {
        VsLogger.Error("Logout Error:\r\n\tUser: {0}\r\n\tError: {1}", Settings.AccLogin, error = response.Error.Message);

        return false;
      }

      //// Remove all entries defined from cloud
      DataManager.DeleteDefaultEntries();
      Settings.AccSessionId = null;
      Settings.DefaultProfile = null;
      Settings.DefaultProfileHash = null;
      Settings.DefineDefaultVpn(Guid.Empty);
      Settings.Save();

      this.FireUserLogOut();

      return true;
    }

    /// <summary>
    /// Changes account password.
    /// </summary>
    /// <param name="oldPassword">The old password.</param>
    /// <param name="newPassword">The new password.</param>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool ChangePassword(string oldPassword, string newPassword, ref Error error)
    {
      this.ValidateNetworkAvailability();

      // The server returns a new token on success, which replaces the old session; on failure the
      // old token is kept.
      var response = VsServicesLocator.GetService<IVpnApiServer>().ChangePassword(Settings.AccSessionId, Settings.AccLogin, oldPassword, newPassword);
      if (response.IsNotValid())
      {
        VsLogger.Error("ChangePassword Error:\r\n\tUser: {0}\r\n\tError: {1}", Settings.AccLogin, error = response.Error);

        return false;
      }

      Settings.AccSessionId = response.Data.Token;
      Settings.Save();

      return true;
    }

    /// <summary>
    /// Performs password recover operation.
    /// </summary>
    /// <param name="email">User e-mail to recover password.</param>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool RecoverPassword(string email, ref Error error)
    {
      this.ValidateNetworkAvailability();

      var response = VsServicesLocator.GetService<IVpnApiServer>().Recover(email);
      if (response.IsNotValid())
      {
        // The log shows the stored login, not the e-mail being recovered; the e-mail is saved only
        // when the request succeeds.
        VsLogger.Error("RecoverPassword Error:\r\n\tUser: {0}\r\n\tError: {1}", Settings.AccLogin, error = response.Error);

        return false;
      }

      Settings.AccEmail = email;
      Settings.Save();

      return true;
    }
    #endregion

    #region Implementation of ITorvarelApiService
    /// <summary>
    /// Load user subscription information.
    /// </summary>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool Subscribe(ref Error error)
    {
      this.ValidateNetworkAvailability();


      // The cached profile is cleared before the request, so any failure or expired subscription
      // leaves no default profile saved.
      Settings.DefaultProfile = null;
      Settings.DefaultProfileHash = null;
      Settings.Save();

      // default(DateTime) is passed as the date argument to the subscription request.
      var response = VsServicesLocator.GetService<IVpnApiServer>().Subscription(Settings.AccSessionId, default(DateTime));
      if (response.IsNotValid())
      {
        VsLogger.Error("Subscription Error:\r\n\tUser: {0}\r\n\tError: {1}", Settings.AccLogin, error = response.Error);

        return false;
      }

      // An invalid or expired subscription returns false without setting error, so callers can't
      // tell it apart from other failures by the error value.
      if (response.Data.IsNotValid() || response.Data.IsExpired())
      {
        return false;
      }
      
      //// Save payload to use on data manager service.
      Settings.DefaultProfile = response.Data.ToJsonEncrypt();
      // The hash is stored with the encrypted profile so the two can be compared against each
      // other later.
      Settings.DefaultProfileHash = response.Data.GetHash();
      Settings.AddDefinedOrphanedVpns();
      Settings.Save();

      //// Create the default entry.
      DataManager.CreateDefaultEntryIfNeeded();
      // Raised only after settings are saved and the default entry exists, so handlers see the new
      // state.
      this.FireSubscribeLoaded(response.Data);

      return true;
    }

    /// <summary>
    /// Send report about problem, and suggest feedback.
    /// </summary>
    /// <param name="login">Registered user login.</param>
    /// <param name="email">E-mail address.</param>
    /// <param name="expirationDate">The date of the end of subscription.</param>
    /// <param name="topic">A brief description of the problem.</param>
    /// <param name="question">The full description of the problem.</param>
    /// <param name="screenshot">The image is encoded in base64 (screenshot program).</param>
    /// <param name="addStatistics">Whether to include the collected statistics.</param>
    /// <param name="error">Error information.</param>
    /// <returns></returns>
    public bool ReportTicket(string login, string email, DateTime expirationDate, string topic, string question, string screenshot, bool addStatistics, ref Error error)
    {
      this.ValidateNetworkAvailability();

      // Null unless requested; in that case no statistics are sent with the ticket.
      var statistics = default(Statistics[]);
      if (addStatistics)
      {
        statistics = VsServicesLocator.GetService<IStatisticsService>().GetStatistics();
      }
      var response = VsServicesLocator.GetService<IVpnApiServer>().ReportTicket(Settings.AccSessionId, login, email, expirationDate, topic, question, screenshot, statistics);
      if (response.IsNotValid())
      {
        VsLogger.Error("ReportTicket Error:\r\n\tUser: {0}\r\n\tError: {1}", Settings.AccLogin, error = response.Error);

        return false;
      }

      return true;
    }
    #endregion


    #region Helper methods
    private void ValidateNetworkAvailability()
    {
      if (!Data.IsNetworkAvailable)
      {
        throw new VsException(VsErrorType.NetworkNotAvailable);
      }
    }
    #endregion
  }
}
