/*
 * Builds and inspects an internal syntax tree for disabled-on conditions. Callers create nodes
 * only through the public static factory methods on DisabledOnConditionAst, because every concrete
 * node class is internal. Each factory copies its arguments into the properties of a new node.
 * Consumers then take a tree apart with the Match extension, which picks one of ten handlers by
 * the node's runtime type and returns that handler's result. Recursion into child nodes is left to
 * the handlers. Nodes are settable property bags with no validation, so null children are stored
 * as given.
 */
using System;
using OneOf;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Primitives;

// ReSharper disable once CheckNamespace
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn;

public abstract class DisabledOnConditionAst
{
    /// <summary>
    /// Keeps the tested value and the candidates as two separate nodes. The candidates are a single
    /// node, for example one built by ArrayLiteral, not an array.
    /// </summary>
    public static DisabledOnConditionAst InCondition(DisabledOnConditionAst val, DisabledOnConditionAst values)
    {
        return new InConditionAst
        {
            LeftValue = val,
            Values = values
        };
    }

    public static DisabledOnConditionAst EqualCondition(DisabledOnConditionAst left, DisabledOnConditionAst right)
    {
        return new EqualConditionAst
        {
            LeftValue = left,
            RightValue = right
        };
    }

    public static DisabledOnConditionAst HasFileCondition() => new HasFileConditionAst();
    public static DisabledOnConditionAst HasGatewayCondition() => new HasGatewayConditionAst();

    public static DisabledOnConditionAst NotCondition(DisabledOnConditionAst conditionAst)
    {
        return new NotConditionAst
        {
            ConditionAst = conditionAst
        };
    }

    public static DisabledOnConditionAst AndCondition(DisabledOnConditionAst left, DisabledOnConditionAst right)
    {
        return new AndConditionAst
        {
            LeftConditionAst = left,
            RightConditionAst = right,
        };
    }

    public static DisabledOnConditionAst OrCondition(DisabledOnConditionAst left, DisabledOnConditionAst right)
    {
        return new OrConditionAst
        {
            LeftConditionAst = left,
            RightConditionAst = right,
        };
    }

    /// <summary>
    /// Wraps exactly one value that is a long, a string or a bool. OneOf's implicit conversions let
    /// callers pass 5L, "x" or true directly.
    /// </summary>
    public static DisabledOnConditionAst LiteralValueOperand(OneOf<long, string, bool> value) =>
        new LiteralValueOperandAst { Value = value };

    /// <summary>
    /// Builds two layers. The name becomes a SettingKeyOperandAst, which is stored inside a
    /// SettingReferenceOperandAst node. The key itself is not a tree node.
    /// </summary>
    public static DisabledOnConditionAst Setting(string name) =>
        new SettingReferenceOperandAst { Setting = new SettingKeyOperandAst(name) };

    /// <summary>
    /// The array reference is stored as passed, not copied, so later writes to that array show up
    /// in the node.
    /// </summary>
    public static DisabledOnConditionAst ArrayLiteral(DisabledOnConditionAst[] values) =>
        new ArrayLiteralAst { Values = values };
}

internal class InConditionAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst LeftValue { get; set; }
    public DisabledOnConditionAst Values { get; set; }
}

internal class ArrayLiteralAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst[] Values { get; set; }
}

internal class EqualConditionAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst LeftValue { get; set; }
    public DisabledOnConditionAst RightValue { get; set; }
}

internal class HasFileConditionAst : DisabledOnConditionAst
{
}

internal class HasGatewayConditionAst : DisabledOnConditionAst
{
}

internal class NotConditionAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst ConditionAst { get; set; }
}

internal class AndConditionAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst LeftConditionAst { get; set; }
    public DisabledOnConditionAst RightConditionAst { get; set; }
}

internal class LiteralValueOperandAst : DisabledOnConditionAst
{
    public OneOf<long, string, bool> Value { get; set; }
}

internal class SettingReferenceOperandAst : DisabledOnConditionAst
{
    public SettingKeyOperandAst Setting { get; set; }
}

internal class OrConditionAst : DisabledOnConditionAst
{
    public DisabledOnConditionAst LeftConditionAst { get; set; }
    public DisabledOnConditionAst RightConditionAst { get; set; }
}

/// <summary>
/// Typed string that holds a setting name. It derives from TypedString rather than
/// DisabledOnConditionAst, so Match never receives it directly; handlers reach it through
/// SettingReferenceOperandAst.Setting.
/// </summary>
internal class SettingKeyOperandAst : TypedString
{
    public SettingKeyOperandAst(string value) : base(value)
    { }
}

internal static class DisabledOnConditionAstExtensions
{
    /// <summary>
    /// Exactly one handler runs, once, before Match returns. That handler receives the node already
    /// cast to its concrete type.
    /// </summary>
    [Pure]
    public static T Match<T>(this DisabledOnConditionAst expression,
        [InstantHandle] Func<LiteralValueOperandAst, T> constantValue,
        [InstantHandle] Func<SettingReferenceOperandAst, T> settingReference,
        [InstantHandle] Func<ArrayLiteralAst, T> arrayExpression,
        [InstantHandle] Func<EqualConditionAst, T> equalExpression, 
        [InstantHandle] Func<InConditionAst, T> inExpression,
        [InstantHandle] Func<AndConditionAst, T> andExpression, 
        [InstantHandle] Func<NotConditionAst, T> notExpression,
        [InstantHandle] Func<OrConditionAst, T> orExpression, 
        [InstantHandle] Func<HasFileConditionAst, T> hasFile,
        [InstantHandle] Func<HasGatewayConditionAst, T> hasGateway)
    {
        // No node class here derives from another, so the order of the arms never changes which
        // handler runs. A null expression, or any subclass without an arm, falls to the discard
        // arm and throws ArgumentOutOfRangeException.
        return expression switch
        {
            EqualConditionAst e => equalExpression(e),
            InConditionAst e => inExpression(e),
            LiteralValueOperandAst e => constantValue(e),
            AndConditionAst e => andExpression(e),
            ArrayLiteralAst e => arrayExpression(e),
            NotConditionAst e => notExpression(e),
            OrConditionAst e => orExpression(e),
            SettingReferenceOperandAst e => settingReference(e),
            HasFileConditionAst e => hasFile(e),
            HasGatewayConditionAst e => hasGateway(e),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
