/*
 * A drop-down tree slice group for time context. It reports its own group type, takes core filter
 * precedence, and wraps the base filter set in a time-context template. A resource switch decides
 * whether other filters affect it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
    [Serializable]
    public class TimeContextSliceGroup : DropDownTreeSliceGroup
    {
        /// <summary>
        /// Marked for XML serialization only, and it leaves all state at its defaults.
        /// </summary>
        [ForXmlSerializationOnly]
        public TimeContextSliceGroup()
        {
        }

        public TimeContextSliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality,
                                     IEnumerable<PelvazoTuple> slices,             IEnumerable<IEnumerable<PelvazoTuple>> extraSlices = null,
                                     string label = null, string description = null)
            : base(cubeDef, dimensionality, slices, extraSlices, label, description)
        {
        }

        public override SliceGroupTypes SliceGroupType => SliceGroupTypes.TimeContext;
        /// <summary>
        /// Enabling the switch makes this group unaffected by other filters.
        /// </summary>
        public override bool IsAffectedByFilters => !ResourceSwitch.TimeContextSlicerUnaffectedByFilters.Enabled;

        /// <summary>
        /// The base filter set is placed in a one-item set list before being wrapped in the
        /// time-context template.
        /// </summary>
        public override ISet GetFilterSet(Pelvazo.Olap.Query.SlicerQuery query, ICubeDefinition cubeDef) => SystemTemplate.TimeContextSet(new SetList(base.GetFilterSet(query, cubeDef)));

        [XmlIgnore]
        public override FilterPrecedenceType FilterPrecedenceType => FilterPrecedenceType.Core;
    }
}
