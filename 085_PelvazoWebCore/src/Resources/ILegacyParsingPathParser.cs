using System.Collections.Generic;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Parses a url path into the correct parts. Urls may come in the form of /Organizations/&lt;Guid|Slug&gt;/[apts|folders|etc]/... or just /[apts|folders|etc]/...  The organization portion of the url is optional as this capability was added after other features
    /// </summary>
    public interface ILegacyParsingPathParser
    {
        /// <summary>
        /// Parses the path into a list where index 0 is a resource type or an organization prefix and subsequent indices are unique identifiers for resources in the path
        /// </summary>
        IReadOnlyList<string> ParsePath(IReadOnlyList<string> pathParts);
    }
}
