/*
 * Lets one edit apply to several output columns and their analytics at once. Each boolean reads
 * true only when every item in its list is true. Writing it pushes the same value to the items
 * through ForEach.
 */
using ObmeDor.UI.Models.Step;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.OutColumn
{
    public class CompositeOutColumnViewModel
    {
        public CompositeOutColumnViewModel(
            IReadOnlyList<IOutColumnViewModel> columns,
            IReadOnlyList<ColumnAnalyticsViewModel> columnAnalytics)
        {
            _columns = columns;
            _columnAnalytics = columnAnalytics;
        }

        public bool OverrideDatabaseName
        {
            // All returns true for an empty list, so with no columns this reads true. With two
            // columns set to true and false it reads false, and assigning true then sets both.
            get => _columns.All(c => c.OverrideDatabaseName);
            set => _columns.ForEach(c => c.OverrideDatabaseName = value);
        }

        public bool MeasureEnabled
        {
            get => _columnAnalytics.All(c => c.Measure.Enabled);
            set => _columnAnalytics.ForEach(c => c.Measure.Enabled = value);
        }

        public bool AttributeEnabled
        {
            get => _columnAnalytics.All(c => c.Attribute.Enabled);
            set => _columnAnalytics.ForEach(c => c.Attribute.Enabled = value);
        }
        
        private readonly IReadOnlyList<IOutColumnViewModel> _columns;
        private readonly IReadOnlyList<ColumnAnalyticsViewModel> _columnAnalytics;
    }
}
