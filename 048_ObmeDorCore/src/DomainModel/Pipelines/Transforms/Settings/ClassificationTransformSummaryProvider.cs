/*
 * Flattens classification settings into summary objects: the output column id, the classification
 * column's database name and one summary per rule. Each rule's condition is walked recursively.
 * Groups keep their children and their logical operator as text, while column clauses become a
 * condition name, a value, the Not flag as text and the column id. The class is registered as a
 * single instance behind IClassificationTransformSummaryProvider through the Autofac attribute.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.SummaryModel;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

[SingleInstance(As = new[] {typeof(IClassificationTransformSummaryProvider)})]
public class ClassificationTransformSummaryProvider : IClassificationTransformSummaryProvider
{
    public IWarehouseTransformSettingSummary SummarizeSettings(ClassificationSettings settings)
    {
        return new ClassificationTransformSettingSummary(settings.ClassificationColumn.OutputColumnId.Value,
            GetClassificationColumnName(settings),
            settings.Rules.Select(GetRuleSummary).ToList());
    }

    private static string GetClassificationColumnName(ClassificationSettings settings)
    {
        return (string) settings.ClassificationColumn.Name.Database;
    }

    private static ClassificationRuleSummary GetRuleSummary(ClassificationRule classificationRule)
    {
        // The rule's top-level condition is summarized directly as a group, because
        // ClassificationRuleSummary takes a group summary. Its children then recurse through
        // CreateClauseSummary.
        var groupSummary = new ClassificationClauseGroupSummary(
            classificationRule.Condition.Children.Select(CreateClauseSummary).ToList(),
            classificationRule.Condition.LogicalOperator.ToString());
        return new ClassificationRuleSummary(classificationRule.Label, groupSummary);
    }

    private static ClassificationClauseSummary CreateClauseSummary(ClassificationClause clause)
    {
        return clause.Match<ClassificationClauseSummary>(group =>
        {
            return new ClassificationClauseGroupSummary(
                group.Children.Select(CreateClauseSummary).ToList(),
                group.LogicalOperator.ToString());
        }, column =>
        {
            // Each column clause kind maps to a fixed condition name and its value. For matches,
            // the values are joined with no separator, so ["ab","cd"] becomes "abcd".
            var (condition, value) = column.Match(
                equals => ("equals", equals.Value),
                greaterThan => ("greaterThan", greaterThan.Value),
                greaterThanOrEqual => ("greaterThanOrEqual", greaterThanOrEqual.Value),
                lessThan => ("lessThan", lessThan.Value),
                lessThanOrEqual => ("lessThanOrEqual", lessThanOrEqual.Value),
                matches => ("matches", matches.Values.Join(""))
                    );

            return new ClassificationColumnClauseSummary(
                (string) column.Column.ColumnId,
                value,
                column.Not.ToString(),
                condition);
        });
    }
}
