using System.Threading;

namespace ObmeDor.UI.Validation
{
    /// <summary>
    /// One validation run of a resource's view state: its sequence number (rising by one a run, so
    /// progress events of a stale run can be told apart) and the token cancelled when the next run starts.
    /// </summary>
    public class ValidationRun
    {
        public ValidationRun(int sequenceNumber, CancellationToken cancellationToken)
        {
            SequenceNumber = sequenceNumber;
            CancellationToken = cancellationToken;
        }

        public int SequenceNumber { get; }

        public CancellationToken CancellationToken { get; }
    }
}
