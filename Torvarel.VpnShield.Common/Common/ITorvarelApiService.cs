/*
 * Contract for account-server calls: registration, login, logout, password changes, subscription
 * and support tickets. Each call returns a bool, and failure details come back through a ref
 * parameter.
 */
using System;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Common
{
    public interface ITorvarelApiService
    {
        event EventHandler<GenericEventArgs<string>> OnUserLogOut;
        event EventHandler<GenericEventArgs<Subscription>> OnSubscribeLoaded;

        bool Register(string login, string password, string email, ref Error error);
        bool Login(string login, string password, ref Error error);
        /// <summary>
        /// Logout alone reports its failure as a ref string rather than as an Error.
        /// </summary>
        bool Logout(ref string error);
        bool ChangePassword(string oldPassword, string newPassword, ref Error error);
        bool RecoverPassword(string email, ref Error error);
        bool Subscribe(ref Error error);
        bool ReportTicket(string login, string email, DateTime expirationDate, string topic, string question, string screenshot, bool addStatistics, ref Error error);
    }
}
