/*
 * Lets public callers branch over disabled-on nodes through two Match overloads: one for the
 * expression view and one for the condition view. Each overload calls exactly one handler, chosen
 * by the node's runtime type, and returns that handler's result. Null or an unlisted type throws
 * ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn;



public static class DisabledOnExpressionExtensions
{
    [Pure]
    public static T Match<T>(this IDisabledOnExpression expression,
        [InstantHandle] Func<Literal, T> literal,
        [InstantHandle] Func<SettingReference, T> settingReference,
        [InstantHandle] Func<EqualCondition, T> equalExpression,
        [InstantHandle] Func<InCondition, T> inExpression,
        [InstantHandle] Func<AndCondition, T> andExpression,
        [InstantHandle] Func<NotCondition, T> notExpression,
        [InstantHandle] Func<OrCondition, T> orExpression,
        [InstantHandle] Func<HasFileCondition, T> hasFile,
        [InstantHandle] Func<HasGatewayCondition, T> hasGateway)
    {
        // Arms are tried in order and the first match wins. A BooleanLiteral is a Literal, so it
        // goes to the literal handler. A BooleanSettingReference is a SettingReference, so it goes
        // to settingReference. Moving those two arms changes where such nodes are routed.
        return expression switch
        {
            Literal e => literal(e),
            EqualCondition e => equalExpression(e),
            InCondition e => inExpression(e),
            AndCondition e => andExpression(e),
            NotCondition e => notExpression(e),
            OrCondition e => orExpression(e),
            SettingReference e => settingReference(e),
            HasFileCondition e => hasFile(e),
            HasGatewayCondition e => hasGateway(e),
            _ => throw new ArgumentOutOfRangeException()
        };
    }


    [Pure]
    public static T Match<T>(this IDisabledOnCondition expression,
        [InstantHandle] Func<BooleanLiteral, T> boolLiteral,
        [InstantHandle] Func<BooleanSettingReference, T> boolSetting,
        [InstantHandle] Func<EqualCondition, T> equalExpression,
        [InstantHandle] Func<InCondition, T> inExpression,
        [InstantHandle] Func<AndCondition, T> andExpression,
        [InstantHandle] Func<NotCondition, T> notExpression,
        [InstantHandle] Func<OrCondition, T> orExpression,
        [InstantHandle] Func<HasFileCondition, T> hasFile,
        [InstantHandle] Func<HasGatewayCondition, T> hasGateway)
    {
        // Here the bool-typed nodes are tested first. No arm takes a plain Literal or
        // SettingReference, so such a node reaching this overload throws.
        return expression switch
        {
            BooleanLiteral e => boolLiteral(e),
            BooleanSettingReference e => boolSetting(e),
            EqualCondition e => equalExpression(e),
            InCondition e => inExpression(e),
            AndCondition e => andExpression(e),
            NotCondition e => notExpression(e),
            OrCondition e => orExpression(e),
            HasFileCondition e => hasFile(e),
            HasGatewayCondition e => hasGateway(e),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
