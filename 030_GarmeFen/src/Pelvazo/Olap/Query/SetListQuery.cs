/*
 * An analysis query whose columns axis holds a single set list, flagged as a filter or not;
 * SetList reads that axis's sets back.
 */
using System;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;

namespace Pelvazo.Olap.Query
{
    [Serializable]
    public class SetListQuery : AnalysisQuery
    {
        public bool IsFilter { get; }

        public SetListQuery(SetList sets, ConnectionKey connectionKey, bool isFilter)
        {
            IsFilter = isFilter;
            Axes.Init(new[] {new Axis(sets, AxisEnum.Columns) });
        }

        /// <summary>
        /// This form starts with an empty columns axis, and IsFilter stays false.
        /// </summary>
        public SetListQuery()
        {
            Axes.Init(new[] { new Axis(AxisEnum.Columns) });
        }

        public SetList SetList
        {
            get { return ColumnsAxis.Sets; }
        }
    }
}
