/*
 * Tracks the percent complete of a counted operation. InitializeProgress sets the total and resets
 * the count, IncrementProgress adds one atomically, and CurrentProgress pairs an integer
 * percentage with the latest message.
 */
using System.Threading;

namespace GarmeFen.Resources.Resolutions
{
    public class MissingMembersProgressTracker : IMissingMembersProgressTracker
    {
        private string _progressMessage;

        private int _total;
        private int _progress;

        public void InitializeProgress(int total)
        {
            _total = total;
            _progress = 0; 
        }

        public void SetProgressMessage(string message) => _progressMessage = message;

        public void IncrementProgress() => Interlocked.Increment(ref _progress);

        public Progress CurrentProgress => new Progress
        {
            Message = _progressMessage,
            PercentComplete = _total == 0 ? 0 : (100 * _progress) / _total
        };
    }
}
