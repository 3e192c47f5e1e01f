/*
 * Produces the validation rules for creating a model in the wizard. Rules always yields the
 * display name rule first. It then checks whether a model server is configured: without one it
 * yields a single server-not-available rule, and with one it yields the database name rule
 * followed by the rules of a ModelServerRuleSet built for that server. The sequence is built
 * lazily, so the server lookup happens each time it is enumerated, not when the rule set is
 * constructed.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Validation.ModelServer;

namespace ObmeDor.UI.ModelWizard.Validation
{
    public class ModelCreationRuleSet : IModelCreationRuleSet
    {
        IReadOnlyModel _model;
        IModelNameCheckerFactory _modelNameCheckerFactory;
        IModelServerProvider _modelServerProvider;
        IHasCubeServerJudge _hasCubeServerJudge;
        ICubeServerRuleSet _cubeServerRuleSet;
        IWarehouseServerRuleSet _warehouseServerRuleSet;

        public ModelCreationRuleSet(
            IReadOnlyModel model,
            IModelNameCheckerFactory modelNameCheckerFactory,
            IModelServerProvider modelServerProvider,
            IHasCubeServerJudge hasCubeServerJudge,
            ICubeServerRuleSet cubeServerRuleSet,
            IWarehouseServerRuleSet warehouseServerRuleSet)
        {
            _model = model;
            _modelNameCheckerFactory = modelNameCheckerFactory;
            _modelServerProvider = modelServerProvider;
            _hasCubeServerJudge = hasCubeServerJudge;
            _cubeServerRuleSet = cubeServerRuleSet;
            _warehouseServerRuleSet = warehouseServerRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                // A new context is made on every enumeration and shared by the rules created
                // directly here; the server rules from ModelServerRuleSet do not receive it.
                var validationContext = new ValidationContext { Model = _model };
                yield return new ModelDisplayNameNotEmptyValidationRule(validationContext);
                // OrNull converts the provider's optional server to null, which selects the branch
                // below.
                var modelServer = _modelServerProvider.ModelServer.OrNull();
                if (modelServer == null)
                    yield return new ModelServerNotAvailableValidationRule(
                        validationContext, _modelServerProvider);
                else
                {
                    yield return new ModelDatabaseNameValidationRule(
                        validationContext, _modelNameCheckerFactory, _model);

                    foreach (var rule in ModelServerRules(modelServer))
                        yield return rule;
                }
            }
        }

        /// <summary>
        /// Each call builds a new ModelServerRuleSet from the found server and the injected cube
        /// and warehouse rule sets.
        /// </summary>
        IEnumerable<IValidationRule> ModelServerRules(
            IConfiguredModelServer modelServer)
        {
            return new ModelServerRuleSet(
                _hasCubeServerJudge, modelServer,
                _cubeServerRuleSet, _warehouseServerRuleSet).Rules;
        }
    }
}
