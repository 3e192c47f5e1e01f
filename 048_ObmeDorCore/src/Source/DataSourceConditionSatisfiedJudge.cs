/*
 * Decides whether a disabled-on condition holds for a data source, given its settings, a stored
 * file provider and whether a gateway is present. Satisfies unwraps the optional condition,
 * ConditionSatisfied matches each condition kind, and ExpressionValue turns operands into a long,
 * string or bool. The two private methods recurse into each other: nested conditions used as
 * operands become bool values, and setting references are resolved by key and read through the
 * shared SettingValueVisitor.
 */
using Autofac.AttributeExtensions;
using OneOf;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.Primitives;
using BooleanLiteral = Pelvazo.DataSource.Api.Metadata.DisabledOn.BooleanLiteral;

namespace ObmeDor.Core.Source
{
    [SingleInstance(As = new[] { typeof(IDataSourceConditionSatisfiedJudge) })]
    public class DataSourceConditionSatisfiedJudge : IDataSourceConditionSatisfiedJudge
    {
        // One shared instance serves every call; the visitor has no fields, so sharing it carries
        // no state between evaluations.
        private static readonly SettingValueVisitor SettingValueVisitor = new SettingValueVisitor();

        // An absent condition yields false; otherwise the whole condition tree is evaluated.
        public bool Satisfies(Maybe<IDisabledOnCondition> disabledCondition, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway)
        {
            return disabledCondition
                .Select(c => ConditionSatisfied(c, settings, storedFile, hasGateway))
                .Or(false);
        }

        private static bool ConditionSatisfied(IDisabledOnCondition disabledCondition, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway)
        {
            bool BoolLiteral(BooleanLiteral arg) => arg.Value;

            // Branches follow the order of Match's parameters. A setting used directly as a
            // condition must hold a bool: AsT2 throws if its value is a long or string. Equality
            // uses OneOf's comparison, so a long 5 and a string "5" are not equal.
            return disabledCondition.Match(
                BoolLiteral,
                setting => ExpressionValue(setting, settings, storedFile, hasGateway).AsT2,
                equalCondition => ExpressionValue(equalCondition.LeftValue, settings, storedFile, hasGateway).Equals(ExpressionValue(equalCondition.RightValue, settings, storedFile, hasGateway)),
                inCondition =>
                {
                    var leftValue = ExpressionValue(inCondition.LeftExpression, settings, storedFile, hasGateway);

                    // The left side is evaluated once; candidates are evaluated lazily and Any
                    // stops at the first equal one, so an empty list yields false.
                    return inCondition.Values.Select(v => ExpressionValue(v, settings, storedFile, hasGateway)).Any(v => v.Equals(leftValue));
                },
                andCondition => ConditionSatisfied(andCondition.LeftCondition, settings, storedFile, hasGateway) && ConditionSatisfied(andCondition.RightCondition, settings, storedFile, hasGateway),
                notCondition => !ConditionSatisfied(notCondition.Condition, settings, storedFile, hasGateway),
                orCondition => ConditionSatisfied(orCondition.LeftCondition, settings, storedFile, hasGateway) || ConditionSatisfied(orCondition.RightCondition, settings, storedFile, hasGateway),
                hasFileCondition => storedFile.HasFile,
                arg => hasGateway
            );
        }

        // The first branch returns a literal's value and the second looks up the setting by key,
        // throwing DataSourceSettingNotFoundException if it is absent; every other branch
        // evaluates a nested condition and wraps its bool.
        private static OneOf<long, string, bool> ExpressionValue(IDisabledOnExpression expression, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway) =>
            expression.Match(
                arg => arg.Value,
                arg => settings.GetSettingOrThrow(arg.Value).Accept(SettingValueVisitor),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway), 
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway),
                arg => ConditionSatisfied(arg, settings, storedFile, hasGateway)
            );
    }
}
