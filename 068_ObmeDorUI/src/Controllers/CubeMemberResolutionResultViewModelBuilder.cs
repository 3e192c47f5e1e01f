/*
 * Implements the visitor over cube member resolution results and maps each result kind to a view
 * model. Failures keep their message, and successes carry nothing beyond the success flag.
 */
namespace ObmeDor.UI.Controllers
{
    public class CubeMemberResolutionResultViewModelBuilder : ICubeMemberResolutionResultViewModelBuilder,
                                                              ICubeMemberResolutionResultVisitor<
                                                                  CubeMemberResolutionResultViewModel>
    {
        public CubeMemberResolutionResultViewModel Visit(FailedCubeMemberResolutionResult result)
        {
            // Only the failure case carries data, and its message is passed through unchanged.
            return new FailedCubeMemberResolutionResultViewModel(result.Message);
        }

        public CubeMemberResolutionResultViewModel Visit(SuccessfulCubeMemberResolutionResult result)
        {
            return new SuccessfulCubeMemberResolutionResultViewModel();
        }
    }
}
