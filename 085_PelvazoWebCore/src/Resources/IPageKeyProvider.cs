/*
 * Declares a current page key that can be marked as known, plus a check for whether a key is
 * known.
 */
namespace Pelvazo.Web.Core.Resources
{
    public interface IPageKeyProvider
    {
        string Current { get; }

        void MarkCurrentAsKnown();

        bool IsKnownPage(string pageKey);
    }
}
