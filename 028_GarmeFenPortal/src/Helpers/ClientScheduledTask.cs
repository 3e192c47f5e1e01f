/*
 * Creates, updates or deletes a Windows scheduled task that runs GarmeFen.Client.exe from this
 * assembly's folder, using the TaskScheduler library. Register reuses the existing definition of
 * the named task, or builds a new one that runs as the current user. It then replaces the trigger
 * and the action, and saves the result under the root folder. Any exception in Register or Remove
 * is logged as a warning and is not rethrown.
 */
namespace GarmeFen.Portal.Helpers
{
    using System;
    using System.Reflection;
    using System.Security.Principal;
    using Microsoft.Win32.TaskScheduler;
    using Serilog;
    using GarmeFen.Core;
    using Path = System.IO.Path;


    public class ClientScheduledTask
    {
        private readonly string _taskName;
        private readonly string _description;
        private readonly TimeSpan _interval;
        private readonly string _clientParam;
        private const string GarmeFenClientExe = "GarmeFen.Client.exe";


        /// <summary>
        /// The interval sets how often the daily trigger repeats, and clientParameters becomes the
        /// command-line arguments of the client.
        /// </summary>
        public static void Register(string name, string description, TimeSpan interval, string clientParameters)
        {
            var cst = new ClientScheduledTask(name, description, interval, clientParameters);
            cst.Register();
        }

        public static void Remove(string taskName)
        {
            try
            {
                using var ts = new TaskService();
                // Finding the task goes through ExistingScheduledTask, which re-enables a disabled
                // task before it is deleted here.
                if (ExistingScheduledTask(ts, taskName) is { })
                    ts.RootFolder.DeleteTask(taskName);
            }
            catch (Exception e)
            {
                Log.Warning(e, "An error occurred in {TypeName}", nameof(ClientScheduledTask));
            }
        }

        private ClientScheduledTask(string name, string description, TimeSpan interval, string clientParam)
        {
            _taskName = name;
            _description = description;
            _interval = interval;
            _clientParam = clientParam;
        }

        private void Register()
        {
            try
            {
                using var ts = new TaskService();
                // Reusing an existing definition keeps its principal and registration info, so
                // only the trigger and actions change.
                var td = ExistingScheduledTask(ts, _taskName) ?? NewScheduledTask(ts);
                UpdateTrigger(td);
                UpdateActions(td);
                // Registering under the same name creates the task or overwrites the stored one.
                ts.RootFolder.RegisterTaskDefinition(_taskName, td);
            }
            catch (Exception e)
            {
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
            }
        }

        private TaskDefinition NewScheduledTask(TaskService ts)
        {
            var td = ts.NewTask();
            td.RegistrationInfo.Description = _description;
            td.RegistrationInfo.Author = ProductInformation.Current.ProductName;
            // Set up the scheduled task to run under the current user
            td.Principal.UserId = WindowsIdentity.GetCurrent().User.ToString();
            // S4U runs the task as that user without storing a password.
            td.Principal.LogonType = TaskLogonType.S4U;
            return td;
        }

        private static TaskDefinition ExistingScheduledTask(TaskService ts, string taskName)
        {
            var existingTask = ts.FindTask(taskName, false);
            if (existingTask is { })
            {
                // A disabled task is turned back on as a side effect of looking it up.
                if (existingTask.State == TaskState.Disabled) existingTask.Enabled = true;
                return existingTask.Definition;
            }

            return null;
        }

        private void UpdateTrigger(TaskDefinition td)
        {
            // Create the trigger for the task, which is to be run daily and repeated every interval
            DailyTrigger trigger = new DailyTrigger {DaysInterval = 1, Enabled = true,
                ExecutionTimeLimit = TimeSpan.FromMinutes(10)};
            trigger.Repetition.Interval = _interval;
            // Clearing first keeps exactly one trigger, however often Register is called.
            td.Triggers.Clear();
            td.Triggers.Add(trigger);
        }

        private void UpdateActions(TaskDefinition td)
        {
            var executablePath = new Uri(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase), ".");
            td.Actions.Clear();
            td.Actions.Add(new ExecAction(Path.Combine(executablePath.LocalPath, GarmeFenClientExe), _clientParam, 
                executablePath.LocalPath));
        }
    }
}
