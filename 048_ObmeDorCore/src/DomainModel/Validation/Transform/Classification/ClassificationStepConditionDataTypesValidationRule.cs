/*
 * Checks that each value in a classification step's rule conditions suits the data type of the
 * column it tests. Validate walks every rule's condition tree, recursing through groups. It
 * resolves each column against the schema and asks the conversion judge whether the value can take
 * that type. A failure gives an error that carries only the step name.
 */
#nullable enable
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Classification
{
  internal class ClassificationStepConditionDataTypesValidationRule : IValidationRule
  {
    public ClassificationStepConditionDataTypesValidationRule(
      ValidationContext validationContext,
      ICanConvertValueJudge canConvertJudge,
      ClassificationSettings classificationSettings,
      IStep step,
      Pipelines.Results.IPipelineTableSchema schema)
    {
      canConvertJudge_ = canConvertJudge;
      classificationSettings_ = classificationSettings;
      step_ = step;
      schema_ = schema;
      ValidationContext = validationContext;
    }

    public System.Enum Code => ValidationCode.InvalidRuleColumnDataType;
    public IValidationContext ValidationContext { get; set; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
      new StringFormatArguments(step_.Name);

    public bool? Validate()
    {
      // All stops at the first invalid rule and returns true when there are no rules.
      return classificationSettings_.Rules.All(r => ConditionIsValid(r.Condition));
    }

    private bool ConditionIsValid(ClassificationClause clause)
    {
      return clause.Match(
        group => group.Children.All(ConditionIsValid),
        column =>
        {
          var columnReference = column.Column.Resolve(schema_);
          // Unresolved columns pass here because
          // ClassificationStepConditionColumnsExistValidationRule reports them, so one unknown
          // column does not also raise a data type error.
          if (columnReference == null)
          {
            return true;
          }

          var dataType = columnReference.DataType;

          // Equality needs only a value the judge can convert. Ordering comparisons also need a
          // numeric or integer column, so a greater-than on a string column fails even if the
          // judge accepts the value. A pattern match needs a string column and never looks at the
          // value.
          return column.Match(
            equals =>
              canConvertJudge_.CanConvertValue(equals.Value, dataType),
            greaterThan =>
              IsNumber(dataType) && canConvertJudge_.CanConvertValue(greaterThan.Value, dataType),
            greaterThanOrEqual =>
              IsNumber(dataType) && canConvertJudge_.CanConvertValue(greaterThanOrEqual.Value, dataType),
            lessThan =>
              IsNumber(dataType) && canConvertJudge_.CanConvertValue(lessThan.Value, dataType),
            lessThanOrEqual =>
              IsNumber(dataType) && canConvertJudge_.CanConvertValue(lessThanOrEqual.Value, dataType),
            matches =>
              dataType is StringDataType);
        });
    }

    private static bool IsNumber(DataType dataType)
    {
      return dataType is NumericDataType || dataType is IntegerDataType;
    }

    private readonly ICanConvertValueJudge canConvertJudge_;
    private readonly ClassificationSettings classificationSettings_;
    private readonly IStep step_;
    private readonly Pipelines.Results.IPipelineTableSchema schema_;
  }
}
