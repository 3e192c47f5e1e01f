// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): the errors a directory reports.
namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// These take only a message here, whereas the real types can also be built with no arguments
    /// or with an inner exception.
    /// </summary>
    public abstract class PrincipalException : SystemException
    {
        protected PrincipalException(string message) : base(message)
        {
        }
    }

    public class PrincipalOperationException : PrincipalException
    {
        public PrincipalOperationException(string message) : base(message)
        {
        }
    }

    public class NoMatchingPrincipalException : PrincipalException
    {
        public NoMatchingPrincipalException(string message) : base(message)
        {
        }
    }
}
