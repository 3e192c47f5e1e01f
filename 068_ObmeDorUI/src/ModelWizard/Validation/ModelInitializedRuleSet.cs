/*
 * Joins three rule sources into one sequence for a model that is already initialized: cube usage
 * rules, then warehouse usage rules, then server connection rules. Each source is read lazily
 * while the sequence is enumerated, so a rule source is not consulted until the rules before it
 * have been consumed.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.UI.ModelWizard.Validation
{
    /// <summary>
    /// Rules implied if a model is already initialized (deployed/processed).
    /// </summary>
    public class ModelInitializedRuleSet : IRuleSet
    {
        IReadOnlyModel _model;
        ICubeUsageRuleSet _cubeUsageRuleSet;
        IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        IModelServerConnectionRuleSet _modelServerConnectionRuleSet;

        public ModelInitializedRuleSet(
            IReadOnlyModel model,
            ICubeUsageRuleSet cubeUsageRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet,
            IModelServerConnectionRuleSet modelServerConnectionRuleSet)
        {
            _model = model;
            _cubeUsageRuleSet = cubeUsageRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _modelServerConnectionRuleSet = modelServerConnectionRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                foreach (var rule in _cubeUsageRuleSet.Rules)
                    yield return rule;

                // Rules is read through the IRuleSet interface on this member.
                foreach (var rule in ((IRuleSet)_warehouseUsageRuleSet).Rules)
                    yield return rule;

                foreach (var rule in ModelServerConnectionRules)
                    yield return rule;
            }
        }

        /// <summary>
        /// Each read builds a fresh ValidationContext for the model, so the connection rules get
        /// their own context on every enumeration.
        /// </summary>
        IEnumerable<IValidationRule> ModelServerConnectionRules =>
	        _modelServerConnectionRuleSet.GetRules(new ValidationContext { Model = _model });
    }
}
