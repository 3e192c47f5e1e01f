/*
 * Node kinds of a disabled-on condition: literals, setting references, And, Or and Not
 * combinators, Equal and In comparisons, and file or gateway checks.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [TypeScriptEnum("Pelvazo")]
    public enum DisabledOnConditionType
    {
        Literal,
        Setting,
        And,
        Or,
        Equal,
        In,
        Not,
        HasFile,
        HasGateway
    }
}
