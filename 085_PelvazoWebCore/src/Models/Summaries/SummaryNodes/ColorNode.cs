using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    /// <summary>
    /// A colour shown as a swatch of the resolved colour with its caption (e.g. the theme
    /// component's name); compared by the colour value like any <see cref="ValueNode"/>.
    /// </summary>
    [UsedInTypeScript]
    public class ColorNode : ValueNode
    {
        public ColorNode(string color, string caption) : base(color)
        {
            Caption = caption;
        }

        [CustomTypeScriptType("'colorNode'")] public override string TemplateName => "colorNode";
    }
}
