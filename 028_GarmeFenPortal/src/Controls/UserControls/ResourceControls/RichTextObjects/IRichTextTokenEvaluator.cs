/*
 * Evaluates one token node within rich-text HTML against a rich-text context.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects
{
    public interface IRichTextTokenEvaluator
    {
        void Evaluate(HtmlAgilityPack.HtmlNode pelvazoTokenNode, RichTextContext context);
    }
}
