/*
 * Undoable toggle for whether the dashboard shows slicers inline. Execute remembers the current
 * setting before applying Value, and Revert puts that remembered setting back.
 */
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    public class DashboardShowSlicersInlineCommand : ICommand
    {
        private readonly IWebFormsDashboardViewState viewState;
        /// <summary>
        /// Holds false until Execute runs, so Revert without a prior Execute sets the option to
        /// false.
        /// </summary>
        private bool _previousValue;

        public DashboardShowSlicersInlineCommand(IWebFormsDashboardViewState viewState)
        {
            this.viewState = viewState;
        }

        public bool Value { get; set; }

        public void Execute()
        {
            _previousValue = viewState.ShowSlicersInline;
            viewState.ShowSlicersInline = Value;
        }

        public void Revert()
        {
            viewState.ShowSlicersInline = _previousValue;
        }
    }
}
