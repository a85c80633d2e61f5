/*
 * Drives the account dialogs and ITorvarelApiService against the server at the
 * AccountServerAddress setting. It then checks the results in the settings, the data service, the
 * tray menu and the JSON files read from the test storage folder. Dialogs are never shown: text
 * boxes are filled by field name and click handlers are invoked through TestProgram. Every test
 * that needs an account makes a new one, so accounts left by earlier tests do not clash.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Controls;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, which these tests need because they
    /// share settings, session and storage.
    /// </summary>
    [Collection("Storage")]
    public class AccountTests
    {
        private static ITorvarelApiService Api { get { return TestProgram.Service<ITorvarelApiService>(); } }

        private static ISettingsService Settings { get { return TestProgram.Service<ISettingsService>(); } }

        /// <summary>
        /// A new account of the stand-in, signed in.
        /// </summary>
        private static string NewAccount()
        {
            // The "N" format gives 32 hex digits without hyphens; eight of them make the login
            // unique enough that Register does not fail with LoginAlreadyUsed. The email is
            // derived from the login, so it is unique too.
            var login = "user-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Error error = null;
            // "secret1" is the password the other tests sign in with.
            Assert.True(Api.Register(login, "secret1", login + "@example.org", ref error));
            return login;
        }

        private static JArray StateFile(string name)
        {
            return JArray.Parse(File.ReadAllText(Path.Combine(TestStorage.Use(), name)));
        }

        /// <summary>
        /// Setting Text raises TextChanged, which the assertions on the buttons' Enabled state
        /// depend on.
        /// </summary>
        private static void Type(Form dialog, string field, string text)
        {
            TestProgram.Field<TextBox>(dialog, field).Text = text;
        }

        [Fact]
        public void SignUpRegistersAndKeepsTheAccount()
        {
            var login = "new-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var dialog = new SignUpDialog())
            {
                Type(dialog, "_ctrTextBoxEmail", login + "@example.org");
                Type(dialog, "_ctrTextBoxUserName", login);
                Type(dialog, "_ctrTextBoxPassword1", "secret1");
                Type(dialog, "_ctrTextBoxPassword2", "secret1");
                Assert.True(TestProgram.Field<Button>(dialog, "_ctrButtonRegister").Enabled);

                // The handler is called directly on the dialog, which is never shown, so
                // DialogResult is the only sign of how it ended.
                TestProgram.Call(dialog, "OnButtonRegister_Click", dialog, EventArgs.Empty);

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            // A successful sign-up is expected to store the login and email in the settings and to
            // leave a session open.
            Assert.Equal(login, Settings.AccLogin);
            Assert.Equal(login + "@example.org", Settings.AccEmail);
            Assert.True(Settings.HasSession);
        }

        [Fact]
        public void SignUpChecksTheNameAndPasswordsAndTheServerRefusesTakenOnes()
        {
            using (var dialog = new SignUpDialog())
            {
                var register = TestProgram.Field<Button>(dialog, "_ctrButtonRegister");
                // A login with a space keeps Register disabled until it is fixed, and repeated
                // passwords that differ disable it again.
                Type(dialog, "_ctrTextBoxUserName", "some one");
                Type(dialog, "_ctrTextBoxPassword1", "secret1");
                Type(dialog, "_ctrTextBoxPassword2", "secret1");
                Assert.False(register.Enabled);
                Type(dialog, "_ctrTextBoxUserName", "someone");
                Assert.True(register.Enabled);
                Type(dialog, "_ctrTextBoxPassword2", "secret2");
                Assert.False(register.Enabled);
            }

            var login = NewAccount();
            Error error = null;
            // Three refusals are checked in turn: a taken login, a taken email, and an email with
            // no valid form, each with its own error code.
            Assert.False(Api.Register(login, "secret1", "other-" + login + "@example.org", ref error));
            Assert.Equal(GenericError.LoginAlreadyUsed, error.Code);
            Assert.False(Api.Register("other-" + login, "secret1", login + "@example.org", ref error));
            Assert.Equal(GenericError.EmailAlreadyUsed, error.Code);
            Assert.False(Api.Register("other-" + login, "secret1", "no-email", ref error));
            Assert.Equal(GenericError.InvalidEmailGeneric, error.Code);
            // A refused registration is expected to leave no session, even though NewAccount has
            // just signed one in.
            Assert.False(Settings.HasSession);
        }

        [Fact]
        public void SignInWithoutPaidSubscriptionLeavesNoProfile()
        {
            var login = NewAccount();
            using (var dialog = new SignInDialog())
            {
                Type(dialog, "_ctrTextBoxUserName", login);
                Type(dialog, "_ctrTextBoxPassword", "secret1");

                TestProgram.Call(dialog, "OnButtonSignIn_Click", dialog, EventArgs.Empty);

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            Assert.True(Settings.HasSession);
            // Signing in without a paid subscription should create no default profile.
            Assert.Null(Settings.DefaultProfile);
            Assert.False(TestProgram.Service<IDataService>().HasSubscribe);

            Error error = null;
            // A failed login is expected to end the session opened by NewAccount.
            Assert.False(Api.Login(login, "wrong-password", ref error));
            Assert.Equal(GenericError.WrongLoginOrPassword, error.Code);
            Assert.False(Settings.HasSession);
        }

        [Fact]
        public void APaidSubscriptionCreatesTheOptimalEntryAndOffersItsCountries()
        {
            TestProgram.Phonebook(null);
            var login = NewAccount();
            // Four regions are granted, so four subscription servers and four country items are
            // expected below.
            TestProgram.Grant(login, DateTime.UtcNow.AddDays(30), "de", "fr", "us", "hk");
            var data = TestProgram.Service<IDataService>();
            Error error = null;

            Assert.True(Api.Login(login, "secret1", ref error));
            Assert.True(Api.Subscribe(ref error));

            // On a string, DoesNotContain checks for a substring, so the default profile must not
            // hold the text "Servers".
            Assert.DoesNotContain("Servers", Settings.DefaultProfile);
            Assert.True(data.HasSubscribe);
            Assert.Equal(4, data.GetSubscribeServers().Length);
            var entry = data.DefinedEntry;
            Assert.Equal(string.Format("VPN Shield ({0})", data.OptimalServer.GetDisplayRegionName()), entry.Name);
            Assert.Equal(data.OptimalServer.Address, entry.Address);
            using (var form = new MainForm())
            using (var menu = new NotificationIconContextMenu(form))
            {
                menu.UpdateMenu();
                // Items are found by Name, which AddItem sets to the decimal MenuKeys value of
                // each item.
                Assert.Equal(4, ((ToolStripMenuItem)menu.Items["22"]).DropDownItems.Count);
                Assert.StartsWith("Subscribed until", menu.Items["12"].Text);
            }

            string message = null;
            // Logging out is expected to remove the entries, the subscription and the session; a
            // second logout then fails with a message instead of an error code.
            Assert.True(Api.Logout(ref message));
            Assert.Empty(data.Entries);
            Assert.False(data.HasSubscribe);
            Assert.False(Settings.HasSession);
            Assert.False(Api.Logout(ref message));
            Assert.Equal("Please, login first", message);
        }

        [Fact]
        public void ASubscriptionChangeCommandReloadsTheSubscription()
        {
            TestProgram.Phonebook(null);
            var login = NewAccount();
            TestProgram.Grant(login, DateTime.UtcNow.AddDays(30), "de");
            var data = TestProgram.Service<IDataService>();
            Error error = null;
            Assert.True(Api.Subscribe(ref error));
            Assert.Single(data.GetSubscribeServers());

            TestProgram.Grant(login, DateTime.UtcNow.AddDays(60), "de", "fr");
            // The reload is not expected to be finished when Execute returns, so the test waits on
            // the condition instead of checking it at once.
            TestProgram.Service<ICommandService>().Execute(HandOverTests.CommandFile("command.xml", VsCommandType.SubscriptionChanged));

            Assert.True(TestProgram.WaitFor(() => data.HasSubscribe && data.GetSubscribeServers().Length == 2));
            string message = null;
            Assert.True(Api.Logout(ref message));
        }

        [Fact]
        public void AReloadThatTheServerRefusesRemovesTheDefinedEntries()
        {
            TestProgram.Phonebook(null);
            var login = NewAccount();
            TestProgram.Grant(login, DateTime.UtcNow.AddDays(30), "de");
            var data = TestProgram.Service<IDataService>();
            Error error = null;
            Assert.True(Api.Login(login, "secret1", ref error));
            Assert.True(Api.Subscribe(ref error));
            Assert.NotNull(data.DefinedEntry);

            // The session is ended on the server directly, behind the program's back, so the
            // reload that follows is refused with the session the program still holds.
            // UploadString sends a POST with the same body shape VpnApiServer.Logout uses.
            using (var client = new WebClient())
            {
                var address = new Uri(ConfigurationManager.AppSettings["AccountServerAddress"]);
                client.UploadString(new Uri(address, "logout"), "{\"session\":\"" + Settings.AccSessionId + "\"}");
            }
            TestProgram.Service<ICommandService>().Execute(HandOverTests.CommandFile("command.xml", VsCommandType.SubscriptionChanged));

            // A refused reload is expected to clear the default VPN id to Guid.Empty and remove
            // the defined entries.
            Assert.True(TestProgram.WaitFor(() => Settings.DefaultVpnId == Guid.Empty));
            Assert.Empty(data.Entries);
            Assert.False(data.HasSubscribe);
        }

        [Fact]
        public void TheAccountDialogsFailWhenTheServerDoesNotAnswerInTime()
        {
            var login = NewAccount();
            // For each dialog, the helper fills the fields, calls the submit handler while the
            // server stays silent, and expects exactly one message box and a result other than OK.
            // Post turns the timeout into an Unknown error, which each dialog is expected to
            // report.
            Action<Form, string, Action<Form>> submit = (dialog, handler, fill) => TestProgram.WithSilentServer(() =>
            {
                using (dialog)
                {
                    fill(dialog);
                    Assert.Equal(1, TestProgram.ClosingMessageBoxes(() => TestProgram.Call(dialog, handler, dialog, EventArgs.Empty)));
                    Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                }
            });

            submit(new ChangePasswordDialog(), "OnButtonChange_Click", dialog =>
            {
                Type(dialog, "_ctrTextBoxOldPassword", "secret1");
                Type(dialog, "_ctrTextBoxNewPassword1", "secret2");
                Type(dialog, "_ctrTextBoxNewPassword2", "secret2");
            });
            submit(new RecoverPasswordDialog(), "OnButtonSubmit_Click", dialog => Type(dialog, "_ctrTextBoxEmail", login + "@example.org"));
            submit(new SignInDialog(), "OnButtonSignIn_Click", dialog =>
            {
                Type(dialog, "_ctrTextBoxUserName", login);
                Type(dialog, "_ctrTextBoxPassword", "secret1");
            });
            submit(new SignUpDialog(), "OnButtonRegister_Click", dialog =>
            {
                Type(dialog, "_ctrTextBoxEmail", "other-" + login + "@example.org");
                Type(dialog, "_ctrTextBoxUserName", "other-" + login);
                Type(dialog, "_ctrTextBoxPassword1", "secret1");
                Type(dialog, "_ctrTextBoxPassword2", "secret1");
            });
        }

        [Fact]
        public void ChangePasswordNeedsTheOldOneAndAnswersANewSession()
        {
            using (var dialog = new ChangePasswordDialog())
            {
                Type(dialog, "_ctrTextBoxOldPassword", "secret1");
                Type(dialog, "_ctrTextBoxNewPassword1", "secret1");
                Type(dialog, "_ctrTextBoxNewPassword2", "secret1");
                // With the new password equal to the old one, Change stays disabled; it stays
                // disabled while the two new entries differ, and it is enabled only once they
                // match and differ from the old one.
                Assert.False(TestProgram.Field<Button>(dialog, "_ctrButtonChange").Enabled);
                Type(dialog, "_ctrTextBoxNewPassword1", "secret2");
                Assert.False(TestProgram.Field<Button>(dialog, "_ctrButtonChange").Enabled);
                Type(dialog, "_ctrTextBoxNewPassword2", "secret2");
                Assert.True(TestProgram.Field<Button>(dialog, "_ctrButtonChange").Enabled);
            }

            var login = NewAccount();
            var session = Settings.AccSessionId;
            Error error = null;
            // A wrong old password fails with WrongLoginOrPassword, and error is reset so the
            // successful call is checked on its own.
            Assert.False(Api.ChangePassword("wrong-password", "secret2", ref error));
            Assert.Equal(GenericError.WrongLoginOrPassword, error.Code);
            error = null;
            Assert.True(Api.ChangePassword("secret1", "secret2", ref error));
            // A successful change is expected to bring a new session id, and the new password must
            // then work for login.
            Assert.NotEqual(session, Settings.AccSessionId);
            Assert.True(Api.Login(login, "secret2", ref error));
        }

        [Fact]
        public void RecoverySendsAMailToAKnownEmailOnly()
        {
            var login = NewAccount();
            Error error = null;

            Assert.True(Api.RecoverPassword(login + "@example.org", ref error));
            // Recovery is checked through mails.json, which should gain an entry naming the
            // account's login.
            Assert.Contains(StateFile("mails.json"), mail => (string)mail["login"] == login);

            Assert.False(Api.RecoverPassword("nobody@example.org", ref error));
            Assert.Equal(GenericError.EmailNotFound, error.Code);
        }

        [Fact]
        public void ATicketReachesTheServerWithItsImageAndStatistics()
        {
            var login = NewAccount();
            // A connect attempt is recorded first, so the statistics sent with the first ticket
            // are not empty.
            TestProgram.Service<IStatisticsService>().BeginConnect(new Common.Entries.VpnEntry { Name = "Office", Address = "o.example" });
            var image = Convert.ToBase64String(new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            Error error = null;

            // The flag before ref error asks for the statistics to be sent: with true the ticket
            // holds them, with false its statistics field is null.
            Assert.True(Api.ReportTicket(login, login + "@example.org", DateTime.UtcNow, "connection", "It drops.", image, true, ref error));
            var ticket = StateFile("tickets.json").Last();
            Assert.Equal(image, (string)ticket["screenshot"]);
            Assert.NotEmpty((JArray)ticket["statistics"]);

            Assert.True(Api.ReportTicket(login, login + "@example.org", DateTime.UtcNow, "connection", "Again.", null, false, ref error));
            Assert.Equal(JTokenType.Null, StateFile("tickets.json").Last()["statistics"].Type);
            // A ticket with an empty question is expected to be refused.
            Assert.False(Api.ReportTicket(login, login + "@example.org", DateTime.UtcNow, "connection", "", null, false, ref error));
        }
    }
}
