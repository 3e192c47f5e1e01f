namespace GarmeFen.Portal
{
    /// <summary>
    /// A fault in the portal's own page machinery (a page or control used in a way it does not
    /// support).
    /// </summary>
    [Serializable]
    public class PortalException : Exception
    {
        public PortalException(string message)
            : base(message)
        {
        }
    }
}
