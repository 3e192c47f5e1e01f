using Pelvazo.Primitives;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The physical folder the web application runs from (e.g. the site's root folder).
    /// </summary>
    public class ApplicationAppPath : TypedString
    {
        public ApplicationAppPath(string value) : base(value)
        {
        }
    }

    /// <summary>
    /// The virtual path the web application is served under (e.g. "/" or "/portal").
    /// </summary>
    public class ApplicationVirtualPath : TypedString
    {
        public ApplicationVirtualPath(string value) : base(value)
        {
        }
    }
}
