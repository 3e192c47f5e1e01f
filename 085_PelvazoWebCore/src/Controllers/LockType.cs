namespace Pelvazo.Web.Core.Controllers 
{
    /// <summary>
    /// The lock to take on a resource; None means no lock is taken.
    /// </summary>
    public enum LockType
    {
        None,
        Read,
        Write
    }
}
