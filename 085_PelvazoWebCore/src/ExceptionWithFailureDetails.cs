using System;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// An exception that brings the failure details a download's failure notification shows (e.g. the portal's
    /// export cell limit); DownloadNotifierBase passes them on as they are.
    /// </summary>
    public abstract class ExceptionWithFailureDetails : Exception
    {
        public abstract IFailureDetails FailureDetails { get; }
    }

    /// <summary>The failure details of any other exception: its message, of the default kind.</summary>
    public class BasicFailureDetails : IFailureDetails
    {
        public BasicFailureDetails(string message)
        {
            Message = message;
        }

        public DownloadFailureKind Kind => DownloadFailureKind.Default;

        public string Message { get; }
    }
}
