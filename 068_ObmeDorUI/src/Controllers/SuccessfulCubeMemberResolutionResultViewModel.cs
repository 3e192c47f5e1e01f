/*
 * View model for a successful cube member resolution; WasSuccessful is always true.
 */
namespace ObmeDor.UI.Controllers
{
    public class SuccessfulCubeMemberResolutionResultViewModel : CubeMemberResolutionResultViewModel
    {
        public override bool WasSuccessful { get { return true; } }
    }
}
