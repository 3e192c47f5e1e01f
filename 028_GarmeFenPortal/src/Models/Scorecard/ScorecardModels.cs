/*
 * Plain data shapes for the consumer scorecard: a sequence of items plus the inline slicer flag.
 * Items nest through Children to form a tree. TrendValue and the History entries are nullable, so
 * absent values can be carried.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Scorecards;

namespace GarmeFen.Portal.Models.Scorecard
{
    public class ConsumerScorecardViewModel
    {
        public IEnumerable<ConsumerScorecardItemViewModel> ScorecardItems;
        public bool ShowSlicersInline;
    }

    public class ConsumerScorecardItemViewModel
    {
        public Guid Id;
        public string Name;
        public string Actual;
        public string Target;
        public string Anchor;
        public string Variance;
        public string Previous;
        public string Trend;
        public double? TrendValue;
        public bool LessIsBetter;

        public string StatusColor;
        public IEnumerable<ConsumerScorecardItemViewModel> Children;
        public IEnumerable<ResourceLink> Links;
        public IEnumerable<double?> History;
        public bool HasDrillAcrossLink;
    }
}
