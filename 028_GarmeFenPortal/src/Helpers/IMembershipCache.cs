/*
 * Membership cache whose only operation is to clear it.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IMembershipCache
    {
        void Clear();
    }
}
