/*
 * Gathers the validation rules used when a model is limited to the simple model view. These are a
 * time zone rule for the model, rules for each enabled data source, loader rules for the date
 * pipeline and rules for each model role. Rules is an iterator, so nothing is built until it is
 * enumerated. Each enumeration builds the rules again with fresh validation contexts holding the
 * model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Role;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

// ReSharper disable AccessToDisposedClosure

namespace ObmeDor.UI.Models.Rules;

internal class SimpleModelViewRuleSet : IModelRuleSet
{
    private readonly IReadOnlyModel model;
    private readonly IDataSourceRuleSet dataSourceRuleSet;
    private readonly IRoleRuleSet roleRuleSet;
    private readonly ITimeZoneProvider timeZoneProvider;
    private readonly IModelRolesProvider modelRolesProvider;
    private readonly IModelServerProvider modelServerProvider;
    private readonly IWarehouseOnlyModelJudge warehouseOnlyModelJudge;
    private readonly ISimpleModelDatePipelineContext context;
    private readonly IFromDateSettingsLoaderRuleSet fromDateSettingsLoaderRuleSet;

    public SimpleModelViewRuleSet(IReadOnlyModel model,
        IDataSourceRuleSet dataSourceRuleSet,
        IRoleRuleSet roleRuleSet,
        ITimeZoneProvider timeZoneProvider,
        IModelRolesProvider modelRolesProvider,
        IModelServerProvider modelServerProvider,
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge,
        ISimpleModelDatePipelineContext context,
        IFromDateSettingsLoaderRuleSet fromDateSettingsLoaderRuleSet)
    {
        this.model = model;
        this.dataSourceRuleSet = dataSourceRuleSet;
        this.roleRuleSet = roleRuleSet;
        this.timeZoneProvider = timeZoneProvider;
        this.modelRolesProvider = modelRolesProvider;
        this.modelServerProvider = modelServerProvider;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        this.context = context;
        this.fromDateSettingsLoaderRuleSet = fromDateSettingsLoaderRuleSet;
    }

    /// <summary>
    /// Yields the groups in a fixed order: model, data source, date pipeline, then role rules.
    /// </summary>
    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            foreach (var modelRule in ModelRules)
            {
                yield return modelRule;
            }

            // Passes CancellationToken.None, so data source rule creation cannot be cancelled from
            // here.
            foreach (var dataSourceRule in DataSourceRules(CancellationToken.None))
            {
                yield return dataSourceRule;
            }
            
            foreach (var datePipelineRule in DatePipelineRules())
            {
                yield return datePipelineRule;
            }
            
            foreach (var roleRule in RoleRules())
            {
                yield return roleRule;
            }
        }
    }

    private IEnumerable<IValidationRule> ModelRules
    {
        get
        {
            yield return new ModelHasTimeZoneValidationRule(ValidationContext, timeZoneProvider, model);
        }
    }

    private IEnumerable<IValidationRule> DataSourceRules(CancellationToken cancellationToken)
    {
        // Disabled data sources get no rules.
        return model.DataSources
            .Where(d => d.Enabled)
            .SelectMany(dataSource => dataSourceRuleSet.GetRules(ValidationContext, dataSource, cancellationToken));
    }

    /// <summary>
    /// Returns no rules when the context has no date pipeline. Otherwise the rules come back from
    /// RunForDatePipeline.
    /// </summary>
    private IEnumerable<IValidationRule> DatePipelineRules()
    {
        if (!context.HasDatePipeline)
        {
            return [];
        }
        
        return context.RunForDatePipeline(datePipeline =>
        {
            // This local context shadows the context field. It copies the base validation context
            // with the date pipeline and its loader set.
            var context = ValidationContext with { Pipeline = datePipeline, Loader = datePipeline.Loader };
            // ToArray builds the rules while the callback runs, instead of deferring them until
            // after RunForDatePipeline returns.
            return fromDateSettingsLoaderRuleSet.GetRules(context, datePipeline.Loader).ToArray();
        });
    }

    /// <summary>
    /// Returns no rules when there are no model roles or no model server. hasCube is true unless
    /// the model is warehouse-only, and each role gets its own rules from the role rule set.
    /// </summary>
    private IEnumerable<IValidationRule> RoleRules()
    {
        var modelRoles = modelRolesProvider.ModelRoles();
        
        if (modelRoles.None())
        {
            return [];
        }
        
        var modelServer = modelServerProvider.ModelServer.OrNull();
        if (modelServer is null)
        {
            return [];
        }

        var hasCube = !warehouseOnlyModelJudge.IsWarehouseOnly();

        return modelRoles.SelectMany(role => roleRuleSet.GetRules(ValidationContext, role, hasCube));
    }

    /// <summary>
    /// A new context with only Model set is created on every read, so separate rule groups never
    /// share one instance.
    /// </summary>
    private ValidationContext ValidationContext => new ValidationContext { Model = model };
}
