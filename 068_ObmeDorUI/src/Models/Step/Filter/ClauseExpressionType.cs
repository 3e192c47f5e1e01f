/*
 * Four kinds of clause expression, numbered by their order from Empty (0) to Parameter (3).
 */
namespace ObmeDor.UI.Models.Step.Filter;

[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum ClauseExpressionType
{
    Empty,
    Column,
    Literal,
    Parameter
}
