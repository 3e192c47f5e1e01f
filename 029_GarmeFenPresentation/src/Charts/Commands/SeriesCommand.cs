/*
 * Base for undoable commands that act on chart series. Subclasses implement Execute and Revert and
 * reach the chart settings through ChartAppearance. They reach the series picked by NodeSelections
 * through AffectedSeries, which maps each selection to a tuple via the view state and then to its
 * series appearance.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public abstract class SeriesCommand : ICommand
    {
        private readonly IChartViewState _viewState;

        public abstract void Execute();
        public abstract void Revert();

        protected SeriesCommand(IChartViewState viewState)
        {
            _viewState = viewState;
        }

        protected ChartAppearanceSettings ChartAppearance => _viewState.ChartAppearance;

        private SeriesAppearanceContainer SeriesContainer => ChartAppearance.Series;

        public IEnumerable<ChartNodeSelection> NodeSelections { get; set; }

        /// <summary>
        /// Lazy: each enumeration maps the selections again and calls GetOrCreate. NodeSelections
        /// must be set before this is read.
        /// </summary>
        protected IEnumerable<SeriesAppearance> AffectedSeries => NodeSelections
            .Select(_viewState.GetTuple)
            .Select(SeriesContainer.GetOrCreate);
    }
}
