namespace ObmeDor.UI.Models.Step.Filter;

[Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum ClauseExpressionType
{
    Empty,
    Column,
    Literal,
    Parameter
}
