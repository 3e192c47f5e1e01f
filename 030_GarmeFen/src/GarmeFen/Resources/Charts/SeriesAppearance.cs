/*
 * Per-series appearance values whose members, apart from the axis ids, are nullable so they can be
 * left unset, unlike the matching non-nullable members of ChartAppearanceSettings.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Caching;
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.Charts
{
    public class SeriesAppearance
    {
        public SeriesAppearance()
        {
        }

        /// <summary>
        /// A new series is bound to the primary X and Y axes until another axis id is assigned.
        /// </summary>
        public Guid XAxisId { get; set; } = XChartAxisGroup.PrimaryXAxisId;

        public Guid YAxisId { get; set; } = YChartAxisGroup.PrimaryYAxisId;

        public ChartType? ChartType { get; set; }

        public string? Color { get; set; }

        public bool? Transparent { get; set; }

        public int? Size { get; set; }

        public List<int>? LineStyle { get; set; }

        public MarkerType? MarkerType { get; set; }

        public LabelOptions? LabelOptions { get; set; }

        public string? LabelColor { get; set; }
    }
}
