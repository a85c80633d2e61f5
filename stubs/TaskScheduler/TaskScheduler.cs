// Stand-in for the Windows Task Scheduler behind the TaskScheduler package: the tasks of the root
// folder live in tasks.txt of the stand-ins' state folder, read again on every call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskTriggerType
    {
        Logon = 9
    }

    public enum TaskRunLevel
    {
        LUA = 0,
        Highest = 1
    }

    public sealed class TaskService : Component
    {
        public TaskFolder RootFolder
        {
            get { return new TaskFolder(); }
        }

        /// <summary>
        /// The registered task of that name, or null when there is none.
        /// </summary>
        public Task GetTask(string taskPath)
        {
            return TaskStore.Load().ContainsKey(taskPath) ? new Task(taskPath) : null;
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }
    }

    public sealed class TaskFolder
    {
        internal TaskFolder()
        {
        }

        /// <summary>
        /// Registers the task, or replaces the one of the same name; a new task is enabled.
        /// </summary>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            var lines = new List<string>
            {
                "Description=" + definition.RegistrationInfo.Description,
                "RunLevel=" + definition.Principal.RunLevel
            };
            foreach (var trigger in definition.Triggers.Items)
            {
                lines.Add("Trigger=" + trigger.TriggerType);
                lines.Add("StartBoundary=" + trigger.StartBoundary.ToString("s"));
            }
            lines.AddRange(definition.Actions.Items.OfType<ExecAction>().Select(action => "Action=" + action.Path));
            lines.Add("Enabled=True");

            var tasks = TaskStore.Load();
            tasks[path] = lines;
            TaskStore.Save(tasks);
            return new Task(path);
        }

        /// <summary>
        /// Deletes the task; a missing one throws FileNotFoundException unless exceptionOnNotExists
        /// is false.
        /// </summary>
        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            var tasks = TaskStore.Load();
            if (tasks.Remove(name))
                TaskStore.Save(tasks);
            else if (exceptionOnNotExists)
                throw new FileNotFoundException("The task does not exist.", name);
        }
    }

    public class Task
    {
        private readonly string _name;

        internal Task(string name)
        {
            _name = name;
        }

        public bool Enabled
        {
            get
            {
                List<string> lines;
                return TaskStore.Load().TryGetValue(_name, out lines) && lines.Contains("Enabled=True");
            }
            set
            {
                var tasks = TaskStore.Load();
                List<string> lines;
                if (!tasks.TryGetValue(_name, out lines))
                    throw new FileNotFoundException("The task does not exist.", _name);
                lines.RemoveAll(line => line.StartsWith("Enabled=", StringComparison.Ordinal));
                lines.Add("Enabled=" + value);
                TaskStore.Save(tasks);
            }
        }
    }

    public sealed class TaskDefinition : IDisposable
    {
        public TaskPrincipal Principal { get; } = new TaskPrincipal();

        public TaskRegistrationInfo RegistrationInfo { get; } = new TaskRegistrationInfo();

        public TriggerCollection Triggers { get; } = new TriggerCollection();

        public ActionCollection Actions { get; } = new ActionCollection();

        public void Dispose()
        {
        }
    }

    public sealed class TaskPrincipal
    {
        public TaskRunLevel RunLevel { get; set; }
    }

    public sealed class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class Trigger
    {
        internal Trigger(TaskTriggerType triggerType)
        {
            TriggerType = triggerType;
        }

        /// <summary>
        /// TriggerType is internal in this stub, while the library's Trigger exposes it publicly as
        /// a read-only property.
        /// </summary>
        internal TaskTriggerType TriggerType { get; }

        public DateTime StartBoundary { get; set; }

        public static Trigger CreateTrigger(TaskTriggerType triggerType)
        {
            return new Trigger(triggerType);
        }
    }

    public sealed class TriggerCollection
    {
        internal List<Trigger> Items { get; } = new List<Trigger>();

        public TTrigger Add<TTrigger>(TTrigger unboundTrigger) where TTrigger : Trigger
        {
            Items.Add(unboundTrigger);
            return unboundTrigger;
        }
    }

    public abstract class Action
    {
    }

    public class ExecAction : Action
    {
        /// <summary>
        /// This stub drops arguments and workingDirectory and stores only the path, while the
        /// library's ExecAction keeps them as Arguments and WorkingDirectory.
        /// </summary>
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
        }

        internal string Path { get; }
    }

    public sealed class ActionCollection
    {
        internal List<Action> Items { get; } = new List<Action>();

        public TAction Add<TAction>(TAction action) where TAction : Action
        {
            Items.Add(action);
            return action;
        }
    }

    /// <summary>
    /// tasks.txt: "[name]" starts a task, then one "key=value" line for each of its properties.
    /// </summary>
    internal static class TaskStore
    {
        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("VPNSHIELD_STUBS");
                if (string.IsNullOrEmpty(folder))
                    folder = System.IO.Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/tmp", ".vpnshield-stubs");
                return System.IO.Path.Combine(folder, "tasks.txt");
            }
        }

        internal static Dictionary<string, List<string>> Load()
        {
            var tasks = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(FilePath))
                return tasks;

            List<string> current = null;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                    tasks[line.Substring(1, line.Length - 2)] = current = new List<string>();
                else if (current != null && line.Length > 0)
                    current.Add(line);
            }
            return tasks;
        }

        internal static void Save(Dictionary<string, List<string>> tasks)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, tasks.SelectMany(task => new[] { "[" + task.Key + "]" }.Concat(task.Value)));
        }
    }
}
