using System.Collections.Generic;

namespace GarmeFen.Core.Resources.DataSources
{
    /// <summary>
    /// Summary of one model module as the cube generator writes it into the cube's module annotation
    /// (read back as JSON by the AMO data manager): its name, the dimension and measure group ids it holds,
    /// and whether it shows in the dimension browser.
    /// </summary>
    public class ModuleSummary : IModuleSummary
    {
        public ModuleSummary(string name, IReadOnlyList<string> dimensions, IReadOnlyList<string> measureGroups, bool showInDimensionBrowser)
        {
            Name = name;
            Dimensions = dimensions;
            MeasureGroups = measureGroups;
            ShowInDimensionBrowser = showInDimensionBrowser;
        }

        public string Name { get; }
        public bool ShowInDimensionBrowser { get; }
        public IReadOnlyList<string> Dimensions { get; }
        public IReadOnlyList<string> MeasureGroups { get; }
    }
}
