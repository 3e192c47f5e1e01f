using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;

namespace ObmeDor.Core.DomainModel.Validation.Model;

/// <summary>
/// Rule set for validating that a model can be processed.
/// </summary>
public class ModelProcessingRuleSet : IModelProcessingRuleSet
{
    private ICulturesProvider cultureProvider;
    private ICubeProcessingRuleSet cubeProcessingRuleSet;
    private ITimeZoneProvider timeZoneProvider;
    private IReadOnlyModel model;
    private IAllModelsLimitInfoManager allModelsLimitInfoManager;
    private IModelConnectionProvider modelConnectionProvider;
    private IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelProcessingRuleSet"/> class.
    /// </summary>
    /// <param name="cultureProvider">The modeller global cultures.</param>
    /// <param name="cubeProcessingRuleSet">The cube processing rule set.</param>
    /// <param name="timeZoneProvider">The time zone provider.</param>
    /// <param name="model">The model.</param>
    /// <param name="allModelsLimitInfoManager">The limit info manager.</param>
    /// <param name="modelConnectionProvider">The model connection provider.</param>
    /// <param name="warehouseOnlyModelJudge">The warehouse only model judge.</param>
    public ModelProcessingRuleSet(ICulturesProvider cultureProvider, ICubeProcessingRuleSet cubeProcessingRuleSet, ITimeZoneProvider timeZoneProvider, IReadOnlyModel model, IAllModelsLimitInfoManager allModelsLimitInfoManager, IModelConnectionProvider modelConnectionProvider, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        this.cultureProvider = cultureProvider;
        this.cubeProcessingRuleSet = cubeProcessingRuleSet;
        this.timeZoneProvider = timeZoneProvider;
        this.model = model;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        this.modelConnectionProvider = modelConnectionProvider;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }

    /// <summary>
    /// Gets the rules.
    /// </summary>
    /// <param name="validationContext">The validation context.</param>
    /// <returns>THe validation rules.</returns>
    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext)
    {
        // Time zone and culture rules are always yielded, first and in this order.
        yield return new ModelHasTimeZoneValidationRule(validationContext, timeZoneProvider, model);
        yield return new ModelDefaultCultureNameValidationRule(validationContext, cultureProvider);

        // The storage limit rule is yielded only while the DayDataLimits switch is off. The switch
        // is read on each enumeration.
        if (!ModellerCoreSwitch.DayDataLimits.Enabled)
        {
            yield return new WarehouseStorageProcessLimitValidationRule(validationContext, allModelsLimitInfoManager);
        }

        // Cube processing rules follow the same gate as CubeUsageRuleSet: a model server must
        // exist and the model must have a cube.
        if (modelConnectionProvider.ModelServer != null && !warehouseOnlyModelJudge.IsWarehouseOnly())
        {
            // The caller's context is passed through to the cube rule set, unlike
            // CubeUsageRuleSet, which builds its own.
            foreach (var cubeProcessingRule in cubeProcessingRuleSet.GetRules(validationContext))
            {
                yield return cubeProcessingRule;
            }
        }
    }
}
