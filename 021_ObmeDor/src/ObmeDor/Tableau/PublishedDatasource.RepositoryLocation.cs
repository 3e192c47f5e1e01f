/*
 * Reads the optional repository-location child of a published data source's XML element. The
 * result is None when the element has no such child.
 */
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau
{
    internal static partial class PublishedDatasource
    {
        internal static partial class Datasource
        {
            /// <summary>
            /// The data source's "repository-location" child, if any.
            /// </summary>
            internal static FSharpOption<XmlElement> abt(XmlElement datasource) =>
                XmlRuntime.ConvertOptional(datasource, "repository-location", location => location);

            /// <summary>
            /// Returns exactly what abt returns for the same element.
            /// </summary>
            internal static FSharpOption<XmlElement> abu(XmlElement datasource) => abt(datasource);
        }
    }
}
