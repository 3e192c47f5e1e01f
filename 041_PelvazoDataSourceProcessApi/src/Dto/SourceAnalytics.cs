/*
 * Analytics metadata for a source: nullable measure-group and dimension flags, plus its
 * attributes.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceAnalytics
    {
        public bool? IsMeasureGroup { get; set; }
        public bool? IsDimension { get; set; }
        public IReadOnlyList<SourceAttribute> Attributes { get; set; }
    }
}
