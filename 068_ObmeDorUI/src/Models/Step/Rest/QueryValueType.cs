namespace ObmeDor.UI.Models.Step.Rest;

[Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum QueryValueType
{
    Literal,
    Column
}
