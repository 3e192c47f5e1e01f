// Plain stand-in for AMO's OperationException (Microsoft.AnalysisServices.Core isn't served): what a server
// reports when an operation fails, e.g. for missing privileges (030's ASExtension catches it).
using System;

namespace Microsoft.AnalysisServices
{
    public class OperationException : AmoException
    {
        public OperationException()
        {
        }

        public OperationException(string message) : base(message)
        {
        }

        public OperationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
