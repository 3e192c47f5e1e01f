using System.Globalization;

namespace GarmeFen.Core
{
    /// <summary>
    /// A named set of texts (e.g. one resource class) that can be read for a culture.
    /// </summary>
    public interface ITextCollectionProvider
    {
        string CollectionName { get; }

        TextCollection TextCollection(CultureInfo culture);
    }
}
