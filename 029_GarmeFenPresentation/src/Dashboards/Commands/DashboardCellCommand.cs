/*
 * Template for undoable commands that set one property on each selected dashboard cell. Subclasses
 * supply NewValue and the get/set pair. Execute records each cell's old value by id before
 * writing, and Revert writes it back. Ids with no matching cell are skipped in both passes.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    public abstract class DashboardCellCommand<T> : ICommand
    {
        private readonly IWebFormsDashboardViewState viewState;
        private readonly IDictionary<Guid, T> _previousCellValues;

        protected DashboardCellCommand(IWebFormsDashboardViewState viewState)
        {
            this.viewState = viewState;
            _previousCellValues = new Dictionary<Guid, T>();
        }

        public List<Guid> SelectedCellIds { get; set; }

        protected abstract T NewValue { get; }

        public void Execute()
        {
            SelectedCellIds.ForEach(ApplyValueToCell);
        }

        public void Revert()
        {
            SelectedCellIds.ForEach(RevertCell);
            // Clearing after the restore leaves the command ready to run Execute again with
            // freshly saved values.
            _previousCellValues.Clear();
        }

        protected abstract T GetCellProperty(DashboardCell cell);
        protected abstract void SetCellProperty(DashboardCell cell, T value);

        private void ApplyValueToCell(Guid instanceId)
        {
            var cell = viewState.GetCell(instanceId);
            if(cell == null)
            {
                return;
            }

            _previousCellValues[instanceId] = GetCellProperty(cell);
            // NewValue is read once per cell, so a computed property is evaluated for each cell.
            SetCellProperty(cell, NewValue);
        }

        private void RevertCell(Guid instanceId)
        {
            var cell = viewState.GetCell(instanceId);
            if(cell == null)
            {
                return;
            }

            SetCellProperty(cell, _previousCellValues[instanceId]);
        }
    }
}
