/*
 * View model for a failed cube member resolution: WasSuccessful is always false, and Message
 * carries the failure text.
 */
namespace ObmeDor.UI.Controllers
{
    public class FailedCubeMemberResolutionResultViewModel : CubeMemberResolutionResultViewModel
    {
        public FailedCubeMemberResolutionResultViewModel(string message)
        {
            Message = message;
        }

        public override bool WasSuccessful { get { return false; } }
        public string Message { get; set; }
    }
}
