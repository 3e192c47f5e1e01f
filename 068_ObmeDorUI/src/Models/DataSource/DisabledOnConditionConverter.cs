/*
 * Maps a disabled-on condition tree from the metadata API into a view-model tree of the same
 * shape, recursing through Match. Convert supplies one handler per case. ConvertExpression covers
 * operand expressions: it builds literals and setting references itself and hands every other case
 * back to Convert. Recursion depth equals the depth of the tree.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace ObmeDor.UI.Models.DataSource;

/// <summary>
/// Registered as one shared instance; the class has no fields, so callers share no state through
/// it.
/// </summary>
[SingleInstance(As = [typeof(IDisabledOnConditionConverter)])]
public class DisabledOnConditionConverter : IDisabledOnConditionConverter
{
    public DisabledOnExpressionViewModel Convert(IDisabledOnCondition expression)
    {
        // Equal and In operands go through ConvertExpression because they are expressions, while
        // And, Or and Not children are conditions and go back through Convert. In keeps its values
        // in their original order.
        return expression.Match<DisabledOnExpressionViewModel>(literal => new LiteralExpressionViewModel
        {
            Value = literal.Value
        },
        setting => new SettingReferenceExpressionViewModel
        {
            SettingKey = setting
        },
        equalCondition => new EqualConditionViewModel
        {
            LeftValue = ConvertExpression(equalCondition.LeftValue),
            RightValue = ConvertExpression(equalCondition.RightValue)
        },
        inCondition => new InConditionViewModel
        {
            LeftValue = ConvertExpression(inCondition.LeftExpression),
            Values = inCondition.Values.Select(ConvertExpression).ToArray()
        },
        andCondition => new AndConditionViewModel
        {
            LeftExpression = Convert(andCondition.LeftCondition),
            RightExpression = Convert(andCondition.RightCondition)
        },
        notCondition => new NotConditionViewModel
        {
            Expression = Convert(notCondition.Condition)
        },
        orCondition => new OrConditionViewModel
        {
            LeftExpression = Convert(orCondition.LeftCondition),
            RightExpression = Convert(orCondition.RightCondition)
        },
        hasFileCondition => new HasFileConditionViewModel(),
        hasGatewayCondition => new HasGatewayConditionViewModel());
    }
    private DisabledOnExpressionViewModel ConvertExpression(IDisabledOnExpression expression)
    {
        // The seven remaining cases reuse Convert as a method group, so a condition used as an
        // operand converts exactly as a top-level one.
        return expression.Match<DisabledOnExpressionViewModel>(literal => new LiteralExpressionViewModel
                                {
                                    Value = literal.Value
                                },
                                setting => new SettingReferenceExpressionViewModel
                                {
                                    SettingKey = setting
                                },
            this.Convert,
            this.Convert,
            this.Convert,
            this.Convert,
            this.Convert,
            this.Convert,
            this.Convert);
    }
}
