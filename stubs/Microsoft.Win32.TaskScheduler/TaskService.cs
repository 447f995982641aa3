// Stand-in for the Windows Task Scheduler host (Microsoft.Win32.TaskScheduler), which this OS
// lacks: each registered task is kept as a text file "<name>.task" in one folder (env var
// LM_TASK_FOLDER, default <ApplicationData>/TaskSchedulerStandIn), holding program, arguments
// and trigger, so registering and deleting can be seen.
namespace Microsoft.Win32.TaskScheduler
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Connection to the task scheduler.
    /// </summary>
    public sealed class TaskService : IDisposable
    {
        /// <summary>
        /// Gets the root task folder.
        /// </summary>
        public TaskFolder RootFolder { get; } = new TaskFolder();

        /// <summary>
        /// Gets the registered task with the given name.
        /// </summary>
        /// <param name="taskPath">The task name.</param>
        /// <returns>The task, or null when none is registered.</returns>
        public Task GetTask(string taskPath)
        {
            return File.Exists(TaskFolder.FileOf(taskPath)) ? new Task() : null;
        }

        /// <summary>
        /// Creates an empty task definition.
        /// </summary>
        /// <returns>The new definition.</returns>
        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>
        /// Releases the connection.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A registered task.
    /// </summary>
    public class Task
    {
        internal Task()
        {
        }
    }

    /// <summary>
    /// A folder of registered tasks; the root folder is the stand-in's task folder.
    /// </summary>
    public class TaskFolder
    {
        internal TaskFolder()
        {
        }

        /// <summary>
        /// Deletes a registered task.
        /// </summary>
        /// <param name="name">The task name.</param>
        /// <param name="exceptionOnNotExists">Whether a missing task throws.</param>
        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            string file = FileOf(name);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            else if (exceptionOnNotExists)
            {
                throw new FileNotFoundException("Task not found.", name);
            }
        }

        /// <summary>
        /// Registers (creates or replaces) a task.
        /// </summary>
        /// <param name="path">The task name.</param>
        /// <param name="definition">The task definition.</param>
        /// <returns>The registered task.</returns>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            var text = new StringBuilder();
            foreach (ExecAction action in definition.Actions.Items)
            {
                text.AppendLine("Program=" + action.Path);
                text.AppendLine("Arguments=" + action.Arguments);
                text.AppendLine("WorkingDirectory=" + action.WorkingDirectory);
            }

            foreach (DailyTrigger trigger in definition.Triggers.Items)
            {
                text.AppendLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "Trigger=Daily;DaysInterval={0};StartBoundary={1:s};Interval={2};Duration={3};Enabled={4}",
                    trigger.DaysInterval,
                    trigger.StartBoundary,
                    trigger.Repetition.Interval,
                    trigger.Repetition.Duration,
                    trigger.Enabled));
            }

            text.AppendLine("StartWhenAvailable=" + definition.Settings.StartWhenAvailable);
            string file = FileOf(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text.ToString());
            return new Task();
        }

        /// <summary>
        /// Gets the file that keeps the task of the given name.
        /// </summary>
        /// <param name="name">The task name.</param>
        /// <returns>The file path.</returns>
        internal static string FileOf(string name)
        {
            string folder = Environment.GetEnvironmentVariable("LM_TASK_FOLDER");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TaskSchedulerStandIn");
            }

            return Path.Combine(folder, name + ".task");
        }
    }

    /// <summary>
    /// Definition of a task: settings, triggers and actions.
    /// </summary>
    public class TaskDefinition
    {
        internal TaskDefinition()
        {
        }

        /// <summary>
        /// Gets the task settings.
        /// </summary>
        public TaskSettings Settings { get; } = new TaskSettings();

        /// <summary>
        /// Gets the triggers.
        /// </summary>
        public TriggerCollection Triggers { get; } = new TriggerCollection();

        /// <summary>
        /// Gets the actions.
        /// </summary>
        public ActionCollection Actions { get; } = new ActionCollection();
    }

    /// <summary>
    /// Settings of a task.
    /// </summary>
    public class TaskSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether a missed start runs as soon as possible.
        /// </summary>
        public bool StartWhenAvailable { get; set; }
    }

    /// <summary>
    /// The triggers of a task definition.
    /// </summary>
    public class TriggerCollection
    {
        internal List<DailyTrigger> Items { get; } = new List<DailyTrigger>();

        /// <summary>
        /// Adds a trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        public void Add(DailyTrigger trigger)
        {
            this.Items.Add(trigger);
        }
    }

    /// <summary>
    /// The actions of a task definition.
    /// </summary>
    public class ActionCollection
    {
        internal List<ExecAction> Items { get; } = new List<ExecAction>();

        /// <summary>
        /// Adds an action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Add(ExecAction action)
        {
            this.Items.Add(action);
        }
    }

    /// <summary>
    /// A trigger that starts the task every given number of days.
    /// </summary>
    public sealed class DailyTrigger : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DailyTrigger"/> class.
        /// </summary>
        /// <param name="daysInterval">Days between starts.</param>
        public DailyTrigger(short daysInterval)
        {
            this.DaysInterval = daysInterval;
        }

        /// <summary>
        /// Gets or sets the first start.
        /// </summary>
        public DateTime StartBoundary { get; set; }

        /// <summary>
        /// Gets the repetition within a day.
        /// </summary>
        public RepetitionPattern Repetition { get; } = new RepetitionPattern();

        /// <summary>
        /// Gets or sets a value indicating whether the trigger is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        internal short DaysInterval { get; }

        /// <summary>
        /// Releases the trigger.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// How often and how long a trigger repeats.
    /// </summary>
    public class RepetitionPattern
    {
        /// <summary>
        /// Gets or sets the time between repeats.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Gets or sets how long the repeats go on.
        /// </summary>
        public TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// An action that runs a program.
    /// </summary>
    public sealed class ExecAction : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecAction"/> class.
        /// </summary>
        /// <param name="path">The program path.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="workingDirectory">The working folder.</param>
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            this.Path = path;
            this.Arguments = arguments;
            this.WorkingDirectory = workingDirectory;
        }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        public string Arguments { get; set; }

        internal string Path { get; }

        internal string WorkingDirectory { get; }

        /// <summary>
        /// Releases the action.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
