/*
 * Filter settings whose clause type is Clause. The settings start from either the base's default
 * root group or a supplied one, and the override creates each new Clause from a given id.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class FilterSettings : FilterSettingsBase<Clause>, IWarehouseTransformSettings
    {
        public FilterSettings()
        {
        }

        public FilterSettings(IMutableClauseGroup<Clause> rootClauseGroup) : base(rootClauseGroup)
        {
        }

        protected override Clause InstantiateClause(Guid clauseId)
        {
            return new Clause(clauseId);
        }
    }
}
