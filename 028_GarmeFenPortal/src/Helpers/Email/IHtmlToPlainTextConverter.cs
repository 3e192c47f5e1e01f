/*
 * Converts message HTML to plain text.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    public interface IHtmlToPlainTextConverter
    {
        string GetPlainText(string messageHtml);
    }
}
