/*
 * Supplies warehouse-related rules. Model-level warehouse checks come first, and only when a model
 * server is configured; every rule from the warehouse server rule set follows. The model-level
 * checks are created fresh on each enumeration, share one validation context and one warehouse
 * status checker, and are produced lazily, one at a time, as the consumer asks for them.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model;

public class WarehouseUsageRuleSet : IWarehouseUsageRuleSet
{
    private readonly IReadOnlyModel _model;
    private readonly IWarehouseServerRuleSet _warehouseServerRuleSet;
    private readonly IModelNameCheckerFactory _modelNameCheckerFactory;
    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
    private readonly ICollationFormatter _collationFormatter;
    private readonly IModelConnectionProvider _modelConnectionProvider;

    public WarehouseUsageRuleSet(
        IReadOnlyModel model,
        IWarehouseServerRuleSet warehouseServerRuleSet,
        IModelNameCheckerFactory modelNameCheckerFactory,
        IWarehouseConnectionProvider warehouseConnectionProvider,
        ICollationFormatter collationFormatter,
        IModelConnectionProvider modelConnectionProvider)
    {
        _model = model;
        _warehouseServerRuleSet = warehouseServerRuleSet;
        _modelNameCheckerFactory = modelNameCheckerFactory;
        _warehouseConnectionProvider = warehouseConnectionProvider;
        _collationFormatter = collationFormatter;
        _modelConnectionProvider = modelConnectionProvider;
    }

    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            // Without a model server the whole model warehouse group is skipped, but the server
            // rules are still yielded.
            if (_modelConnectionProvider.ModelServer != null)
            {
                foreach (var rule in GetModelWarehouseRules())
                {
                    yield return rule;
                }
            }

            foreach (var rule in _warehouseServerRuleSet.Rules)
            {
                yield return rule;
            }
        }
    }

    private IEnumerable<IValidationRule> GetModelWarehouseRules()
    {
        // One context holding only the model serves all rules in this group.
        var validationContext = new ValidationContext { Model = _model };
        yield return new ModelDisplayNameNotEmptyValidationRule(validationContext);
        yield return new ModelDatabaseNameValidationRule(validationContext, _modelNameCheckerFactory, _model);

        // A single status checker is handed to the five status-based rules below, instead of each
        // rule building its own from the connection provider.
        var statusChecker = new WarehouseStatusChecker(_warehouseConnectionProvider);
        yield return new WarehouseCanBeReadValidationRule(validationContext, statusChecker);
        yield return new DatabaseNameUsedByAnotherModelValidationRule(validationContext, statusChecker);
        yield return new WarehouseIsInitializedValidationRule(validationContext, statusChecker);
        yield return new WarehouseVersionIsTooOldValidationRule(validationContext, statusChecker);
        yield return new WarehouseVersionIsTooNewValidationRule(validationContext, statusChecker);
        // The collation rule does not use the status checker; it reads the connection provider and
        // formatter directly.
        yield return new WarehouseCollationMismatchValidationRule(
            validationContext, _model, _warehouseConnectionProvider, _collationFormatter);
    }
}
