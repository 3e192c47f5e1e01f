using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// The cube usage rule set.
/// </summary>
public class CubeUsageRuleSet : ICubeUsageRuleSet
{
    private ModelServers.ICubeServerRuleSet cubeServerRuleSet;
    private ObmeDor.Core.Analytics.ICubeConnectionProvider cubeConnectionProvider;
    private IReadOnlyModel model;
    private IWarehouseOnlyModelJudge isWarehouseOnlyModel;
    private IModelConnectionProvider modelConnectionProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="CubeUsageRuleSet"/> class.
    /// </summary>
    /// <param name="model">Current processing project.</param>
    /// <param name="modelConnectionProvider">Active model connection provider.</param>
    /// <param name="cubeServerRuleSet">The cube server rule set.</param>
    /// <param name="cubeConnectionProvider">The cube connection provider</param>
    /// <param name="isWarehouseOnlyModel">The warehouse only model judge.</param>
    public CubeUsageRuleSet(IReadOnlyModel model, IModelConnectionProvider modelConnectionProvider, ModelServers.ICubeServerRuleSet cubeServerRuleSet, ObmeDor.Core.Analytics.ICubeConnectionProvider cubeConnectionProvider, IWarehouseOnlyModelJudge isWarehouseOnlyModel)
    {
        this.model = model;
        this.modelConnectionProvider = modelConnectionProvider;
        this.cubeServerRuleSet = cubeServerRuleSet;
        this.cubeConnectionProvider = cubeConnectionProvider;
        this.isWarehouseOnlyModel = isWarehouseOnlyModel;
    }

    /// <summary>
    /// Gets the rules.
    /// </summary>
    public IEnumerable<IValidationRule> Rules
    {
        get
        {
            // The server is read once, so both rule groups below are built against the same
            // instance.
            var modelServer = modelConnectionProvider.ModelServer;

            // Without a model server, or for a warehouse-only model, no cube usage rules are
            // yielded at all.
            if (modelServer != null && !isWarehouseOnlyModel.IsWarehouseOnly())
            {
                // The server-level cube rules are yielded before the model-specific ones, so
                // consumers that stop at the first failure see server problems first.
                foreach (var rule in cubeServerRuleSet.Rules(modelServer.Cube))
                {
                    yield return rule;
                }

                foreach (var rule in GetModelCubeRules(modelServer))
                {
                    yield return rule;
                }
            }
        }
    }

    private IEnumerable<IValidationRule> GetModelCubeRules(ObmeDor.Core.ModelServers.ILegacyModelServer modelServer)
    {
        // A fresh context holding only the model is used. Any process configuration from the
        // caller is not passed on to these rules.
        var validationContext = new ValidationContext { Model = model };

        yield return new CubeNameUsedByAnotherModelValidationRule(validationContext, cubeConnectionProvider);
        // The version provider is created from the server's cube for this model each time the
        // rules are enumerated.
        yield return new CubeVersionIsTooNewValidationRule(validationContext, modelServer.Cube.CreateCubeVersionProvider(validationContext.Model));
    }
}
