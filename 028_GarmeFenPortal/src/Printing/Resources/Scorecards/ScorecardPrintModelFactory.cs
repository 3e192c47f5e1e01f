/*
 * Builds a scorecard print model in a fixed order on every Create call. It evaluates the scorecard
 * into a result tree, converts that tree into a view model, and flattens the view model with the
 * print model builder. Nothing is cached between calls.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using GarmeFen.Resources.Scorecards;
    using Pelvazo.Collections.Trees;
    using Models;
    using Models.Scorecard;
    using Pages.Printing;

    public class ScorecardPrintModelFactory
        : IScorecardPrintModelFactory
    {
        private readonly IScorecardResultBuilder evaluator;
        private readonly IScorecardViewModelFactory viewModelFactory;
        private readonly IScorecardPrintModelBuilder modelBuilder;

        public ScorecardPrintModelFactory(IScorecardResultBuilder evaluator, IScorecardViewModelFactory viewModelFactory, IScorecardPrintModelBuilder modelBuilder)
        {
            this.evaluator = evaluator;
            this.viewModelFactory = viewModelFactory;
            this.modelBuilder = modelBuilder;
        }

        public IScorecardPrintModel Create()
        {
            ITree<IScorecardResultNode> resultTree = evaluator.Evaluate();
            ScorecardViewModel viewModel = viewModelFactory.Create(resultTree);
            return modelBuilder.Build(viewModel);
        }
    }
}
