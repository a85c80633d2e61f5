/*
 * Checks three things handed to the form from outside: command files passed to the MainForm
 * constructor, the log-on scheduled task driven by the General tab, and the Subscription tab's
 * reaction to the store plug-in and to an installed package. Command files are written with
 * DataContractSerializer. The task and the subscription state are observed through files in the
 * test storage folder. PackageManager.InstallForTest and RemoveAllForTest set and clear the
 * installed-app state that the subscription section reacts to.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Controls;
using Windows.Management.Deployment;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class HandOverTests
    {
        /// <summary>
        /// Writes a command that holds only its Type into the storage folder and returns the path,
        /// which a MainForm takes as its start argument.
        /// </summary>
        internal static string CommandFile(string name, VsCommandType type)
        {
            var file = Path.Combine(TestStorage.Use(), name);
            using (var stream = File.Create(file))
            {
                new DataContractSerializer(typeof(VsCommand)).WriteObject(stream, new VsCommand { Type = type });
            }
            return file;
        }

        [Fact]
        public void AStartCommandReachesTheWindowAndOnlyASubscriptionChangeIsRun()
        {
            var commands = TestProgram.Service<ICommandService>();
            var received = new BlockingCollection<VsCommandType>();
            EventHandler<GenericEventArgs<VsCommand>> onChanged = (sender, args) => received.Add(args.Value.Type);
            commands.OnSubscriptionChanged += onChanged;
            try
            {
                var unreadable = Path.Combine(TestStorage.Use(), "unreadable.xml");
                // The content is not a serialized command; building a form from it must neither
                // throw nor raise a subscription event.
                File.WriteAllText(unreadable, "<VsCommand>not a command</VsCommand>");
                foreach (var file in new[] { CommandFile("logout.xml", VsCommandType.LogOut), unreadable })
                {
                    // Only construction and disposal happen; no Show call is needed for a command
                    // to be handled, as the SubscriptionChanged case later shows.
                    using (new MainForm(file))
                    {
                    }
                }

                VsCommandType type;
                // A one-second wait with nothing received shows that neither LogOut nor the
                // unreadable file raises OnSubscriptionChanged.
                Assert.False(received.TryTake(out type, 1000));

                using (new MainForm(CommandFile("changed.xml", VsCommandType.SubscriptionChanged)))
                {
                }

                Assert.True(received.TryTake(out type, 5000));
                Assert.Equal(VsCommandType.SubscriptionChanged, type);
            }
            finally
            {
                commands.OnSubscriptionChanged -= onChanged;
            }
        }

        [Fact]
        public void TheGeneralTabAddsAndRemovesTheLogOnTask()
        {
            TestProgram.Service<ISettingsService>();
            var tasks = Path.Combine(TestStorage.Use(), "tasks.txt");
            using (var form = new MainForm())
            {
                var startAutomatically = TestProgram.Field<CheckBox>(TestProgram.Field<GeneralSettings>(form, "_ctrGeneral"), "_ctrCheckBoxStartAuto");
                // Turning it off and then on rewrites the task whatever state the check box
                // started in.
                startAutomatically.Checked = false;
                startAutomatically.Checked = true;

                // The task appears in tasks.txt as a section named after the product, with a
                // log-on trigger and the entry assembly as its action.
                var task = File.ReadAllLines(tasks);
                Assert.Equal("[TORVAREL - VPN Shield]", task[0]);
                Assert.Contains("Trigger=Logon", task);
                Assert.Contains("Action=" + Assembly.GetEntryAssembly().Location, task);

                startAutomatically.Checked = false;
                Assert.Empty(File.ReadAllLines(tasks));

                startAutomatically.Checked = true;
                // The check box is on but the task file has been emptied, so unchecking finds no
                // task to remove and reports CannotControlScheduledTasks.
                File.WriteAllText(tasks, string.Empty);
                var issue = TestProgram.CriticalIssue(() => startAutomatically.Checked = false);
                Assert.Equal(VsErrorType.CannotControlScheduledTasks, issue.ErrorType);
            }
        }

        [Fact]
        public void TheStoreSectionFollowsThePlugInAndTheInstalledApp()
        {
            TestProgram.Service<ISettingsService>();
            var plugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Torvarel.VpnShield.WinStore.dll");
            var built = Path.Combine(Path.GetDirectoryName(typeof(HandOverTests).Assembly.Location), "Torvarel.VpnShield.WinStore.dll");
            // The plug-in can be removed only when the base directory holds a copy separate from
            // the one built next to the test assembly; otherwise the missing-plug-in check is
            // skipped.
            var copied = !string.Equals(Path.GetFullPath(plugIn), Path.GetFullPath(built));
            try
            {
                if (copied)
                    File.Delete(plugIn);
                using (var form = new MainForm())
                {
                    form.Show(1);
                    var subscription = TestProgram.Field<SubscriptionSettings>(form, "_ctrSubscription");
                    if (copied)
                    {
                        // With the plug-in gone, the help label reports the load failure; the copy
                        // is restored before the section is activated again.
                        Assert.StartsWith("Couldn't load reference", TestProgram.Field<Label>(subscription, "_ctrLabelSubscriptionHelp1").Text);
                        File.Copy(built, plugIn);
                    }

                    // Activate refreshes the section: without the app installed the button offers
                    // to install it, and after InstallForTest it offers to open it and a
                    // subscription file appears in storage.
                    subscription.Activate();
                    Assert.Equal("Install VPN Shield Subscription", TestProgram.Field<Button>(subscription, "_ctrButtonInstallOpen").Text);

                    PackageManager.InstallForTest("YOUR_PUBLISHER_ID");
                    subscription.Activate();
                    Assert.Equal("Open VPN Shield Subscription", TestProgram.Field<Button>(subscription, "_ctrButtonInstallOpen").Text);
                    Assert.True(File.Exists(Path.Combine(TestStorage.Use(), "VPN Shield.vpnshield-subscription")));
                }
            }
            finally
            {
                // Clears the test packages and, when a copy was made, deletes it again.
                PackageManager.RemoveAllForTest();
                if (copied)
                    File.Delete(plugIn);
            }
        }
    }
}
