/*
 * Starts the program as a single instance per machine session by way of a named mutex. The first
 * launch creates the mutex, wires up exit and exception handlers, starts the services and runs the
 * main form. Any later launch finds the name already taken and hands its arguments to
 * MainForm.DoCommand instead of opening a second window. When the UI thread ends, the services are
 * unregistered again.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield
{
    /// <summary>
    /// Application class.
    /// </summary>
    internal static class App
    {
        [STAThread]
        private static void Main(params string[] args)
        {
            Mutex appMutex = null;
            // Stays false when OpenExisting succeeds, so a launch that finds the name already in
            // use goes to the forwarding branch.
            var isFirstInstance = false;

            try
            {
                // Succeeds only while some running instance still holds the mutex object alive.
                appMutex = Mutex.OpenExisting("torvarel-vpn-shield");
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                //// ignore
            }

            if (appMutex == null)
            {
                // Another launch may create the name between the two calls; this one then
                // forwards its arguments too.
                appMutex = new Mutex(true, "torvarel-vpn-shield", out isFirstInstance);
            }

            if (isFirstInstance)
            {
                // The constructor took ownership; releasing it keeps the name reserved without
                // leaving the mutex locked by this thread.
                appMutex.ReleaseMutex();

                // ThreadExit fires when the UI thread leaves its message loop, which is the point
                // where services are torn down.
                Application.ThreadExit += OnApplication_ThreadExit;
                Application.ThreadException += OnApplication_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += OnApplication_CurrentDomainException;

                // Runs before any form exists, so services are registered before MainForm is
                // built.
                Initialize();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new MainForm(args));

                // The name lives as long as the mutex object, so it is kept until the program ends.
                GC.KeepAlive(appMutex);
            }
            else
            {
                // This launch creates no UI; Main returns right after the call.
                MainForm.DoCommand(args, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Settings are registered first because the logger level is read from them before the
        /// other services start.
        /// </summary>
        private static void Initialize()
        {
            try
            {
                VsLogger.Information("Application \"{0}\" started.", "VPN Shield");

                var settingsService = VsServicesLocator.GetService<ISettingsService>();
                settingsService.RegisterService();
                VsLogger.Configure(settingsService.LoggerLevel);

                VsServicesLocator.GetService<IWlanWatcherService>().RegisterService();
                VsServicesLocator.GetService<IVpnWatcherService>().RegisterService();
                VsServicesLocator.GetService<IDataManagerService>().RegisterService();
                VsServicesLocator.GetService<IStatisticsService>().RegisterService();
                VsServicesLocator.GetService<IAppStateService>().RegisterService();
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining registrations but is only logged, so the form
                // still opens.
                VsLogger.Error("App.Initialize: {0}", ex);
            }
        }

        /// <summary>
        /// The settings service is unregistered last, after every other service, matching its first
        /// place in Initialize.
        /// </summary>
        private static void Deinitialize()
        {
            try
            {
                VsLogger.Information("Application \"{0}\" finished.", "VPN Shield");

                VsServicesLocator.GetService<IDataManagerService>().UnregisterService();

                VsServicesLocator.GetService<IAppStateService>().UnregisterService();
                VsServicesLocator.GetService<IWlanWatcherService>().UnregisterService();
                VsServicesLocator.GetService<IVpnWatcherService>().UnregisterService();
                VsServicesLocator.GetService<IStatisticsService>().UnregisterService();

                VsServicesLocator.GetService<ISettingsService>().UnregisterService();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so shutdown continues.
                VsLogger.Error("App.Deinitialize: {0}", ex);
            }
        }

        private static void OnApplication_ThreadExit(object sender, EventArgs e)
        {
            Deinitialize();
        }

        private static void OnApplication_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            OnApplication_Exception(e.Exception);
        }

        private static void OnApplication_CurrentDomainException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so it is cast before being passed on.
            OnApplication_Exception(e.ExceptionObject as Exception);
        }

        private static void OnApplication_Exception(Exception ex)
        {
            // Both exception events route through here, so the app state service sees UI-thread
            // and background failures alike.
            VsServicesLocator.GetService<IAppStateService>().HandleException(ex);

            // The dialog appears only in the development environment; otherwise handling is left
            // to the state service.
            if (VsApplication.IsDevEnvironment)
            {
                MessageBox.Show(ex.ToString(), "Error Occurred!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
