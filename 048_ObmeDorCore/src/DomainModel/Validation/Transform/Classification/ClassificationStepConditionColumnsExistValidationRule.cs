/*
 * Reports an error listing each column that a classification step's rule conditions refer to but
 * that does not resolve against the input table schema. Validate and MessageArguments each rebuild
 * the missing-column list from the settings and schema kept since construction.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Text;
using Pelvazo.Utilities;
using DisplayName = ObmeDor.Core.DomainModel.DisplayName;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Classification
{
  internal class ClassificationStepConditionColumnsExistValidationRule : IValidationRule
  {
    public ClassificationStepConditionColumnsExistValidationRule(
      ValidationContext validationContext,
      ClassificationSettings classificationSettings,
      IStep step,
      Pipelines.Results.IPipelineTableSchema schema)
    {
      classificationSettings_ = classificationSettings;
      step_ = step;
      schema_ = schema;
      ValidationContext = validationContext;
    }

    public System.Enum Code => ValidationCode.UnknownRuleColumn;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
      new StringFormatArguments(step_.Name, MissingColumns().Join(", "));

    public bool? Validate()
    {
      // True means every referenced column resolved; MessageArguments repeats the same query to
      // name the ones that did not.
      return MissingColumns().None();
    }

    /// <summary>
    /// Gathers the missing names from every rule and drops repeats, so a column such as "Region"
    /// used by two rules is listed once.
    /// </summary>
    private IEnumerable<DisplayName> MissingColumns() =>
      classificationSettings_
        .Rules
        .SelectMany(r => MissingColumns(r.Condition)).Distinct();

    /// <summary>
    /// A column condition counts as missing when its reference resolves to null in schema_.
    /// </summary>
    private IEnumerable<DisplayName> MissingColumns(
      ClassificationClause condition) =>
      condition
        .AllColumnConditions()
        .Where(c => c.Column.Resolve(schema_) == null)
        .Select(c => c.Column.Name)
        .NotNull();

    private Pipelines.Steps.ClassificationSettings classificationSettings_;
    private IStep step_;
    private Pipelines.Results.IPipelineTableSchema schema_;
  }
}
