// Stand-in for AjaxMin's string extensions (Microsoft.Ajax.Utilities, not served): the one member 028 calls.
namespace Microsoft.Ajax.Utilities
{
    public static class AjaxMinExtensions
    {
        public static bool IsNullOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);
    }
}
