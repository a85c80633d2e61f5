/*
 * Registers and removes a Windows scheduled task that starts the running entry assembly at user
 * logon with highest privileges. The task has a fixed name in the scheduler's root folder. One
 * TaskService is opened in the constructor and shared by Add and Remove until Dispose releases it.
 * Any failure in either method is logged and rethrown as a VsException of type
 * CannotControlScheduledTasks.
 */
using System;
using System.Reflection;
using Microsoft.Win32.TaskScheduler;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.TaskScheduler
{
    public class ApplicationLogOnTask : IDisposable
    {
        private TaskService _taskService;
        
        public ApplicationLogOnTask()
        {
            _taskService = new TaskService();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if(disposing)
            {
                try
                {
                    _taskService?.Dispose();
                }
                finally
                {
                    // Clearing the field makes a repeated Dispose do nothing, through the
                    // null-conditional call above.
                    _taskService = null;
                }
            }
        }

        ~ApplicationLogOnTask()
        {
            // Passing false leaves the TaskService untouched when the object is finalized without
            // Dispose.
            Dispose(false);
        }

        public void Add()
        {
            try
            {
                var task = _taskService.GetTask("TORVAREL - VPN Shield");
                // An existing task with this name is kept as it is; only its Enabled flag is
                // corrected below.
                if (task == null)
                {
                    using (var taskDefinition = _taskService.NewTask())
                    {
                        taskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                        taskDefinition.RegistrationInfo.Description = Strings.LaunchVpnShieldTaskDescription;
                        var startTrigger = Trigger.CreateTrigger(TaskTriggerType.Logon);
                        // The logon trigger is active from one minute after registration, so
                        // logons before then do not start the task.
                        startTrigger.StartBoundary = DateTime.Now.AddMinutes(1);
                        taskDefinition.Triggers.Add(startTrigger);
                        var exec = new ExecAction(Assembly.GetEntryAssembly().Location, null, null);
                        taskDefinition.Actions.Add(exec);
                        task = _taskService.RootFolder.RegisterTaskDefinition("TORVAREL - VPN Shield", taskDefinition);
                    }
                }
                // This applies to both a newly registered task and one found already existing.
                if (!task.Enabled)
                {
                    task.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                VsLogger.Error("VsAppLogOnLauncherTask.AddTask: {0}", ex);
                throw new VsException(VsErrorType.CannotControlScheduledTasks);
            }
        }

        public void Remove()
        {
            try
            {
                // Uses the same name as Add, so it removes the task that Add registers.
                _taskService.RootFolder.DeleteTask("TORVAREL - VPN Shield");
            }
            catch (Exception ex)
            {
                VsLogger.Error("VsAppLogOnLauncherTask.DeleteTask: {0}", ex);
                throw new VsException(VsErrorType.CannotControlScheduledTasks);
            }
        }
    }
}
