/*
 * Collects model-wide validation rules by delegating to specialised rule sets and providers, one
 * per area of the model, and concatenating what they return. Every group is built lazily inside
 * the Rules iterator, so nothing is fetched from the model or the injected rule sets until a
 * consumer enumerates, and each new enumeration asks them again. Most groups hand their rule set a
 * ValidationContext that holds only the model, plus the item being checked. Pipeline rules also
 * share relationship data built from all pipelines, and role rules depend on the model server and
 * on whether the model is warehouse-only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Parameters;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.DomainModel.Validation.Role;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Model;

public class ModelRuleSet : IModelRuleSet
{
    private readonly IReadOnlyModel _model;
    private readonly IModelRolesProvider _modelRolesProvider;
    private readonly IDataSourceRuleSet _dataSourceRuleSet;
    private readonly IRoleRuleSet _roleRuleSet;
    private readonly IModelProcessingRuleSet _modelProcessingRuleSet;
    private readonly IProcessConfigurationRulesProvider _processConfigurationRulesProvider;
    private readonly ScopedPipelineRuleSet _pipelineRuleSet;
    private readonly ICubeUsageRuleSet _cubeUsageRuleSet;
    private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
    private readonly ProcessScriptRuleSet _processScriptRuleSet;
    private readonly IParameterRuleSet _parameterRuleSet;
    private readonly ICommonPipelineDefinitionRulesProvider _commonPipelineDefinitionRulesProvider;
    private readonly IModelConnectionProvider _modelConnectionProvider;
    private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

    public ModelRuleSet(
        IReadOnlyModel model,
        IModelRolesProvider modelRolesProvider,
        IDataSourceRuleSet dataSourceRuleSet,
        IRoleRuleSet roleRuleSet,
        IModelProcessingRuleSet modelProcessingRuleSet,
        IProcessConfigurationRulesProvider processConfigurationRulesProvider,
        ScopedPipelineRuleSet pipelineRuleSet,
        ICubeUsageRuleSet cubeUsageRuleSet,
        IWarehouseUsageRuleSet warehouseUsageRuleSet,
        ProcessScriptRuleSet processScriptRuleSet,
        IParameterRuleSet parameterRuleSet,
        ICommonPipelineDefinitionRulesProvider commonPipelineDefinitionRulesProvider,
        IModelConnectionProvider modelConnectionProvider,
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        _model = model;
        _modelRolesProvider = modelRolesProvider;
        _dataSourceRuleSet = dataSourceRuleSet;
        _roleRuleSet = roleRuleSet;
        _modelProcessingRuleSet = modelProcessingRuleSet;
        _processConfigurationRulesProvider = processConfigurationRulesProvider;
        _pipelineRuleSet = pipelineRuleSet;
        _cubeUsageRuleSet = cubeUsageRuleSet;
        _warehouseUsageRuleSet = warehouseUsageRuleSet;
        _processScriptRuleSet = processScriptRuleSet;
        _parameterRuleSet = parameterRuleSet;
        _commonPipelineDefinitionRulesProvider = commonPipelineDefinitionRulesProvider;
        _modelConnectionProvider = modelConnectionProvider;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }

    /// <summary>
    /// Builds a new context on each read. Every call site, even several in one expression, gets its
    /// own instance carrying only the model.
    /// </summary>
    private ValidationContext ValidationContext => new ValidationContext { Model = _model };

    /// <summary>
    /// Groups are yielded in this fixed sequence, and each one is requested only when enumeration
    /// reaches it. A consumer that stops early never calls the later providers.
    /// </summary>
    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            foreach (var rule in ProcessConfigurationRules)
            {
                yield return rule;
            }

            foreach (var rule in ParameterRules)
            {
                yield return rule;
            }

            foreach (var rule in ProcessingRules)
            {
                yield return rule;
            }

            foreach (var rule in WarehouseRules)
            {
                yield return rule;
            }

            foreach (var rule in CubeRules)
            {
                yield return rule;
            }

            foreach (var rule in ProcessScriptRules)
            {
                yield return rule;
            }

            foreach (var rule in RoleRules())
            {
                yield return rule;
            }

            foreach (var rule in PipelineRules)
            {
                yield return rule;
            }

            foreach (var rule in CommonPipelineDefinitionRules)
            {
                yield return rule;
            }

            // Data source rules get CancellationToken.None, so their rule generation cannot be
            // cancelled through this path.
            foreach (var rule in DataSourceRules(CancellationToken.None))
            {
                yield return rule;
            }
        }
    }

    /// <summary>
    /// Cube and warehouse groups come straight from their rule sets without any context from this
    /// class.
    /// </summary>
    private IEnumerable<IValidationRule> CubeRules => _cubeUsageRuleSet.Rules;

    private IEnumerable<IValidationRule> WarehouseRules => _warehouseUsageRuleSet.Rules;

    private IEnumerable<IValidationRule> ProcessingRules => _modelProcessingRuleSet.GetRules(ValidationContext);

    /// <summary>
    /// For every user parameter, asks the parameter rule set for rules and passes the model plus
    /// every parameter of every data source, each paired with its source's name. Disabled data
    /// sources are included here, unlike in DataSourceRules.
    /// </summary>
    private IEnumerable<IValidationRule> ParameterRules
    {
        get
        {
            return ValidationContext.Model.UserParameters
                .SelectMany(p => _parameterRuleSet.GetRules(
                    ValidationContext, p, ValidationContext.Model,
                    ValidationContext.Model.DataSources.SelectMany(d =>
                        d.Parameters.Select(allParams =>
                            new ParameterWithSource(allParams, d.Name)))));
        }
    }

    private IEnumerable<IValidationRule> ProcessScriptRules
    {
        get
        {
            return ValidationContext.Model.ProcessScripts.SelectMany(sc =>
                _processScriptRuleSet.GetRules(ValidationContext, sc));
        }
    }

    /// <summary>
    /// Builds a cube relationship set and a tabular relationship graph provider from all pipelines
    /// once per read. Both are then shared across the per-pipeline rule calls, so each pipeline's
    /// rules receive relationships drawn from the whole model.
    /// </summary>
    private IEnumerable<IValidationRule> PipelineRules
    {
        get
        {
            var pipelines = _model.AllPipelines;

            var cubeRelationships = new CubeRelationshipSet(
                pipelines.SelectMany(p => p.CubeRelationships));

            var tabularRelationshipGraphProvider = new TabularRelationshipGraphProviderFactory()
                .CreateTabularRelationshipGraphProvider(pipelines);

            // SelectMany keeps the per-pipeline calls lazy, while the two shared objects above are
            // already built when this property is read.
            return pipelines.SelectMany(pipeline =>
                _pipelineRuleSet.GetRules(ValidationContext, pipeline, cubeRelationships,
                    tabularRelationshipGraphProvider)
            );
        }
    }

    private IEnumerable<IValidationRule> CommonPipelineDefinitionRules
    {
        get
        {
            return _model.CommonPipelineDefinitions.SelectMany(d =>
                _commonPipelineDefinitionRulesProvider.GetRules(ValidationContext, d));
        }
    }

    /// <summary>
    /// Only enabled data sources contribute rules, and the token is forwarded to each GetRules
    /// call.
    /// </summary>
    private IEnumerable<IValidationRule> DataSourceRules(CancellationToken cancellationToken)
    {
        return ValidationContext.Model.DataSources.Where(d => d.Enabled).SelectMany(dataSource =>
            _dataSourceRuleSet.GetRules(ValidationContext, dataSource, cancellationToken)
        );
    }

    private IEnumerable<IValidationRule> ProcessConfigurationRules
    {
        get
        {
            return ValidationContext.Model.ProcessConfigurations.SelectMany(processConfig =>
                _processConfigurationRulesProvider
                    .GetRules(ValidationContext, processConfig));
        }
    }

    /// <summary>
    /// Returns no role rules when the model has no roles or no model server is set. Otherwise it
    /// tells the role rule set that a cube exists whenever the model is not judged warehouse-only.
    /// </summary>
    private IEnumerable<IValidationRule> RoleRules()
    {
        // Roles are fetched once here and reused both for the emptiness check and for rule
        // generation.
        var modelRoles = _modelRolesProvider.ModelRoles();
        if (modelRoles.None())
        {
            return [];
        }

        if (_modelConnectionProvider.ModelServer == null)
        {
            return [];
        }

        var hasCube = !_warehouseOnlyModelJudge.IsWarehouseOnly();

        return modelRoles.SelectMany(r => _roleRuleSet.GetRules(ValidationContext, r, hasCube));
    }
}
