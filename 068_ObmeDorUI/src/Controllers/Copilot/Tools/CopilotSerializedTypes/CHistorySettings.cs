/*
 * Immutable record holding optional settings for the revision, revision-start, revision-end,
 * is-current and duration columns, plus a list of per-column tracking entries. Constructor
 * arguments fill readonly fields that init-only properties expose, so a with expression yields a
 * copy with selected settings replaced.
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CHistorySettings(CColumn? RevisionColumnSettings, CColumn? RevisionStartColumnSettings, CColumn? RevisionEndColumnSettings, CColumn? IsCurrentColumnSettings, CColumn? DurationColumnSettings, List<CColumnTrackingTypes> ColumnTrackingTypes)
    {
        private readonly CColumn? _RevisionColumnSettings = RevisionColumnSettings;
        private readonly CColumn? _RevisionStartColumnSettings = RevisionStartColumnSettings;
        private readonly CColumn? _RevisionEndColumnSettings = RevisionEndColumnSettings;
        private readonly CColumn? _IsCurrentColumnSettings = IsCurrentColumnSettings;
        private readonly CColumn? _DurationColumnSettings = DurationColumnSettings;
        /// <summary>
        /// The list is stored by reference. Generated record equality compares list references, not
        /// list contents. A with copy shares the same list, so adding an item through one copy
        /// shows up in every copy.
        /// </summary>
        private readonly List<CColumnTrackingTypes> _ColumnTrackingTypes = ColumnTrackingTypes;

        public CColumn? RevisionColumnSettings { get => _RevisionColumnSettings; init => _RevisionColumnSettings = value; }

        public CColumn? RevisionStartColumnSettings { get => _RevisionStartColumnSettings; init => _RevisionStartColumnSettings = value; }

        public CColumn? RevisionEndColumnSettings { get => _RevisionEndColumnSettings; init => _RevisionEndColumnSettings = value; }

        public CColumn? IsCurrentColumnSettings { get => _IsCurrentColumnSettings; init => _IsCurrentColumnSettings = value; }

        public CColumn? DurationColumnSettings { get => _DurationColumnSettings; init => _DurationColumnSettings = value; }

        public List<CColumnTrackingTypes> ColumnTrackingTypes { get => _ColumnTrackingTypes; init => _ColumnTrackingTypes = value; }
    }
}
