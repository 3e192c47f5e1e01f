/*
 * Builds the validation rules for the model's warehouse server. When the model server provider
 * supplies a warehouse, all its rules share one context that carries it: three built-in connection
 * checks, followed by the warehouse's own plugin rules, each wrapped to use that context. Without
 * a warehouse, a single rule reports that no model server is available, using a context that
 * carries the model.
 */
namespace ObmeDor.UI.Validation.ModelServer
{
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using Core.DomainModel;
    using Core.DomainModel.Validation;
    using Core.DomainModel.Validation.ModelServers;
    using Helper;
    using ModelServers;

    internal class WarehouseServerRuleSet : IWarehouseServerRuleSet
    {
        private readonly IModelServerProvider _modelServerProvider;
        private readonly IReadOnlyModel _model;

        public WarehouseServerRuleSet(
            IModelServerProvider modelServerProvider,
            IReadOnlyModel model)
        {
            _modelServerProvider = modelServerProvider;
            _model = model;
        }

        public IEnumerable<IValidationRule> Rules
        {
            // The getter is an iterator, so nothing runs until the sequence is enumerated, and
            // each enumeration reads the provider again and creates fresh rule instances.
            get
            {
                // If the provider has no model server, this is null and the else branch runs.
                var warehouseServer = _modelServerProvider.ModelServer.Select(s => s.Warehouse).OrNull();
                if (warehouseServer != null)
                {
                    var validationContext = new ValidationContext { Warehouse = warehouseServer };

                    yield return new WarehouseConnectionWasSuccessfulValidationRule(validationContext, warehouseServer);

                    yield return new WarehouseConnectionWasTestedValidationRule(validationContext, warehouseServer);

                    yield return new WarehouseConnectionStatusIsFreshValidationRule(validationContext, warehouseServer);

                    foreach (var pluginRule in PluginRules(validationContext, warehouseServer))
                    {
                        yield return pluginRule;
                    }
                }
                else
                {
                    var validationContext = new ValidationContext { Model = _model };
                    yield return new ModelServerNotAvailableValidationRule(validationContext, _modelServerProvider);
                }
            }
        }

        private static IEnumerable<IValidationRule> PluginRules(
            IValidationContext validationContext,
            IConfiguredWarehouseServer warehouseServer)
        {
            // Each plugin rule is wrapped lazily, one wrapper per rule as the sequence is read.
            return warehouseServer.RuleSet.Rules
                .Select(r => new PluginValidationRuleWrapper(r, validationContext));
        }
    }
}
