using System.Linq;
using System.Xml.Linq;

namespace Pelvazo.Query
{
    /// <summary>
    /// Static helpers that upgrade older <see cref="OlapResource"/> xml which still contains
    /// query part wrapper elements.
    /// </summary>
    public static class OlapResourceBackwardsCompatibility
    {
        /// <summary>
        /// Removes each Item element that has a QueryPartWrapper child, the whole Item not just the
        /// wrapper.
        /// </summary>
        public static void RemoveQueryPartWrapper(XElement resourceXml)
        {
            resourceXml.Descendants("Item")
                .Elements("QueryPartWrapper")
                .Select(element => element.Parent)
                .Remove();
        }
    }
}
