/*
 * Evaluates one Formula against a cube connection with extra filter providers applied, and returns
 * the single formatted cell that results.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Events.QueryConditionEvents
{
    public interface IFormulaQueryEvaluator
    {
        IFormattedCell Evaluate(Formula formula, IEnumerable<IFilterProvider> externalFilters, ICubeConnectionInfo connection);
    }
}
