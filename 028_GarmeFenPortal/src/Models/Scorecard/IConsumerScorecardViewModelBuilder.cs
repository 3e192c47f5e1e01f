/*
 * Derives a consumer scorecard view model from a scorecard view model.
 */
namespace GarmeFen.Portal.Models.Scorecard
{
    public interface IConsumerScorecardViewModelBuilder
    {
        ConsumerScorecardViewModel Build(ScorecardViewModel viewModel);
    }
}
