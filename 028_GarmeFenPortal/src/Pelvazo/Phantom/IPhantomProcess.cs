using System;

namespace Pelvazo.Phantom
{
    /// <summary>
    /// One running headless-browser process with its script loaded. Execute hands the script one
    /// input (a JSON line) and returns the one line it answers with.
    /// </summary>
    public interface IPhantomProcess : IDisposable
    {
        int ProcessId { get; }

        /// <summary>
        /// False once the process has exited, failed or used up its run limit.
        /// </summary>
        bool IsValid { get; }

        string Execute(string input);
    }

    public interface IPhantomProcessFactory
    {
        IPhantomProcess Create(string scriptPath);
    }

    public interface IPhantomExecutablePath
    {
        string Path { get; }
    }

    public interface IPhantomProcessSettings
    {
        int RunLimit { get; }
        System.Diagnostics.ProcessPriorityClass Priority { get; }
        IPhantomExecutablePath ExecutablePath { get; }
    }

    /// <summary>
    /// The browser or its script failed; not retried by the callers.
    /// </summary>
    public class PhantomExecutionFailedException : Exception
    {
        public PhantomExecutionFailedException(string message) : base(message) { }
    }

    /// <summary>
    /// The browser process ended while a request was running; a new process may succeed, so
    /// printing retries on it.
    /// </summary>
    public class PhantomExitedUnexpectedlyException : Exception
    {
        public PhantomExitedUnexpectedlyException(string message) : base(message) { }
    }
}
