using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Registered as a single instance; it holds no state, so sharing it is harmless.
    /// </summary>
    [SingleInstance( As = [typeof( IDataSourceHelpUrlBuilder )] )]
    public class DataSourceHelpUrlBuilder : IDataSourceHelpUrlBuilder
    {
        /// <summary>
        /// Returns the passed in url unchanged or a fully qualified help url if the <paramref name="url"/> is a reference to an internal help page.
        /// </summary>
        public string HelpUrl( string url )
        {
            // Null and plain URLs pass through unchanged. Only a leading "#" marks an internal
            // help page; "#topic" becomes the generated URL for "topic".
            return url?.StartsWith( "#" ) != true ? url : HelpUrlGenerator.Url( url.Substring( 1 ) );
        }
    }
}
