/*
 * An ICondition that compares a left Formula with a right Formula on one cube connection using a
 * two-valued operator, carrying an id, a modified time, filters and a transitional flag.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Events;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Events.QueryConditionEvents
{
    public interface IQueryCondition : ICondition
    {
        Guid Id { get; }
        Formula LeftFormula { get; }
        Formula RightFormula { get; }
        /// <summary>
        /// Only Operator and IsTransitional are settable; the id, formulas and connection are
        /// get-only here.
        /// </summary>
        QueryConditionOperator Operator { get; set; }
        bool IsTransitional { get; set; }
        ICubeConnectionInfo Connection { get; }
        DateTime Modified { get; }
        List<IFilterProvider> FilterProviders { get; }
    }

    /// <summary>
    /// GreaterThan is value zero, so it is the default operator.
    /// </summary>
    public enum QueryConditionOperator
    {
        GreaterThan,
        LessThan
    }
}
