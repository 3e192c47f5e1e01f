/*
 * Base for cube member resolution outcomes sent to the client; each subclass fixes WasSuccessful.
 */
namespace ObmeDor.UI.Controllers
{
    public abstract class CubeMemberResolutionResultViewModel
    {
        public abstract bool WasSuccessful { get; }
    }
}
