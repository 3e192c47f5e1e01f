/*
 * Undoable dashboard commands that change cell colours. Two of them swap a whole colour-scheme
 * reference: one for the dashboard default and one for each selected cell. The third writes a
 * single colour under a theme key into cell themes. Each Execute saves the value it overwrites
 * before writing, and Revert writes those saved values back. Revert is therefore meant to follow
 * an Execute on the same command with the same SelectedCellIds. New scheme references come from
 * GetNewReference on the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    public class DefaultCellColorSchemeCommand : CellColorSchemeCommand
    {
        private readonly IWebFormsDashboardViewState viewState;
        private ResourceReference<Theme> _previousDefaultCellTheme;

        public DefaultCellColorSchemeCommand(IWebFormsDashboardViewState viewState)
        {
            this.viewState = viewState;
        }

        public override void Execute()
        {
            // The old reference is saved before the assignment so Revert can restore it. A second
            // Execute overwrites the saved value.
            _previousDefaultCellTheme = viewState.Appearance.DefaultCellTheme.Reference;
            viewState.Appearance.DefaultCellTheme.Reference = GetNewReference();
        }

        public override void Revert()
        {
            viewState.Appearance.DefaultCellTheme.Reference = _previousDefaultCellTheme;
        }
    }

    public abstract class CellColorCommand : ICommand
    {
        private readonly IWebFormsDashboardViewState viewState;
        private readonly Enum themeKey;
        /// <summary>
        /// Keyed by cell id, with Guid.Empty used for the dashboard-wide theme. Execute fills it
        /// and Revert empties it.
        /// </summary>
        private readonly IDictionary<Guid, string> _previousCellColors;

        protected CellColorCommand(IWebFormsDashboardViewState viewState, Enum themeKey)
        {
            this.viewState = viewState;
            this.themeKey = themeKey;
            _previousCellColors = new Dictionary<Guid, string>();
        }

        public List<Guid> SelectedCellIds { get; set; }

        public ComponentValueInfo Color { get; set; }

        public void Execute()
        {
            var instanceIds = GetCellIds();
            instanceIds.ForEach(ApplyCellColor);
        }

        public void Revert()
        {
            var instanceIds = GetCellIds();
            instanceIds.ForEach(RevertCellColor);
            _previousCellColors.Clear();
        }

        private void ApplyCellColor(Guid instanceId)
        {
            var cellTheme = GetCellTheme(instanceId);
            // Save the original color of the theme
            _previousCellColors[instanceId] = cellTheme[themeKey];
            cellTheme[themeKey] = Color.Value.NullIfEmpty();                
        }

        private void RevertCellColor(Guid instanceId)
        {
            var cellTheme = GetCellTheme(instanceId);
            // Throws KeyNotFoundException if Execute recorded nothing for this id, so Revert needs
            // the same SelectedCellIds that Execute saw.
            cellTheme[themeKey] = _previousCellColors[instanceId];
        }

        private IEnumerable<Guid> GetCellIds()
        {
            // An empty selection yields the single id Guid.Empty, which GetCellTheme maps to the
            // dashboard appearance theme. For example, with no cells selected, Execute writes
            // once, to viewState.Appearance.Theme.
            return SelectedCellIds.DefaultIfEmpty(Guid.Empty);
        }

        private Theme GetCellTheme(Guid instanceId)
        {
            return instanceId == Guid.Empty 
                ? viewState.Appearance.Theme 
                : viewState.GetCellTheme(instanceId);
        }
    }

    public class SelectedCellColorSchemeCommand : CellColorSchemeCommand
    {
        private readonly IWebFormsDashboardViewState viewState;
        /// <summary>
        /// Saved scheme references per cell id. Revert does not clear this dictionary, so the next
        /// Execute overwrites its entries.
        /// </summary>
        private readonly IDictionary<Guid, ResourceReference<Theme>> _previousCellThemes;

        public SelectedCellColorSchemeCommand(IWebFormsDashboardViewState viewState)
        {
            this.viewState = viewState;
            _previousCellThemes = new Dictionary<Guid, ResourceReference<Theme>>();
        }

        public List<Guid> SelectedCellIds { get; set; }

        public override void Execute()
        {
            SelectedCellIds.ForEach(ApplyCellCommand);
        }

        public override void Revert()
        {
            SelectedCellIds.ForEach(RevertCellCommand);
        }

        protected DashboardCellInfo GetCell(Guid instanceId)
        {
            return viewState.GetCellInfo(instanceId);
        }

        protected void ApplyCellCommand(Guid instanceId)
        {
            var cell = GetCell(instanceId);
            // Ids with no cell info are skipped here, so nothing is recorded for them, and Revert
            // skips them too.
            if(cell == null)
            {
                return;
            }

            var cellTheme = cell.ColorScheme;
            _previousCellThemes[instanceId] = cellTheme.Reference;
            cellTheme.Reference = GetNewReference();
        }

        protected void RevertCellCommand(Guid instanceId)
        {
            var cell = GetCell(instanceId);
            if(cell == null)
            {
                return;
            }

            cell.ColorScheme.Reference = _previousCellThemes[instanceId];
        }
    }
}
