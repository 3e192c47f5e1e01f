/*
 * Supplies the validation rules for a forecasting step. For the time column and then the value
 * column, it checks that one is selected, that it resolves against the input schema and that its
 * data type is allowed. Rules are yielded lazily in that order, so each enumeration builds new
 * instances.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
  /// <summary>
  /// Autofac registers one shared instance exposed as IForecastingRuleSet; the class has no fields,
  /// so each call depends only on its arguments.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IForecastingRuleSet) })]
  internal class ForecastingRuleSet : IForecastingRuleSet
  {
    public IEnumerable<IValidationRule> GetRules(
      ValidationContext validationContext, 
      Pipelines.Steps.Forecasting.ForecastingSettings settings, 
      Pipelines.Results.IPipelineTableSchema inputSchema)
    {
      yield return new Validation.Transform.Forecasting.ForecastingTimeColumnIsSelectedValidationRule(
        validationContext,
        settings);
      
      yield return new Validation.Transform.Forecasting.ForecastingTimeColumnIsResolvableValidationRule(
        validationContext,
        settings,
        inputSchema);
      
      yield return new Validation.Transform.Forecasting.ForecastingTimeColumnIsValidDataTypeValidationRule(
        validationContext,
        settings,
        inputSchema);
      
      yield return new Validation.Transform.Forecasting.ForecastingValueColumnIsSelectedValidationRule(
        validationContext,
        settings);
      
      yield return new Validation.Transform.Forecasting.ForecastingValueColumnIsResolvableValidationRule(
        validationContext,
        settings,
        inputSchema);
      
      yield return new Validation.Transform.Forecasting.ForecastingValueColumnIsValidDataTypeValidationRule(
        validationContext,
        settings,
        inputSchema);
    }
  }
}
