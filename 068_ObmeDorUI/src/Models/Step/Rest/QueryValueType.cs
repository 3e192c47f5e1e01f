/*
 * Two sources for a query value: Literal (0), which is the type's default, or Column (1).
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum QueryValueType
{
    Literal,
    Column
}
