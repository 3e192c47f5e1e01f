/*
 * A link expression component holding literal text. The parser creates it as an empty string for a
 * quoted empty literal, or keeps integer text verbatim.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public class LiteralValueLinkExpressionComponent : ILinkExpressionComponent
    {
        public LiteralValueLinkExpressionComponent(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public T Accept<T>(ILinkExpressionComponentVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
