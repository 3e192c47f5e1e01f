/*
 * Groups formatted axes under one axis index with grid and interlacing flags, and the attribute
 * marks it for TypeScript use.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.Charts
{
    [UsedInTypeScript]
    public class FormattedChartAxisGroup
    {
        public FormattedChartAxisGroup(IEnumerable<FormattedChartAxis> axes, AxisIndex axisIndex)
        {
            AxisIndex = axisIndex;
            // ToList snapshots the incoming sequence, so it is enumerated once here.
            Axes = axes.ToList();
        }

        public bool DisplayMajorGrid { get; set; }

        public bool DisplayMinorGrid { get; set; }

        public bool IsInterlaced { get; set; }

        public AxisIndex AxisIndex { get; set; }

        public IEnumerable<FormattedChartAxis> Axes { get; private set; }
    }
}
