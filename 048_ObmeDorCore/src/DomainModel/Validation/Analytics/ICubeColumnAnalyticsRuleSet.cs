/*
 * Produces the validation rules for one cube column's analytics settings. GetRules receives the
 * column under test and the whole list of analytics columns. It also receives lookups for
 * attribute names, hierarchy names, cached column data info, attribute dependency cycles and
 * parameters.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    public interface ICubeColumnAnalyticsRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipelineTableSchema pipelineSchema, IColumnWithAnalytics columnAnalytics, IReadOnlyList<IColumnWithAnalytics> columnsWithAnalytics, IPipelineAttributeNamesProvider attributeNamesProvider, IPipelineHierarchyNamesProvider hierarchyNamesProvider, ICachedDataInfoProvider dataInfoProvider, IAttributeDependencyCycleProvider dependencyCycleProvider, IParameterResolver parameterResolver);
    }
}
