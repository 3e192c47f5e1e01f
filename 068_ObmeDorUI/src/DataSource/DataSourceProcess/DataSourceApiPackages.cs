/*
 * Reports the assembly names of the custom UI API and the metadata API, each read from a type
 * defined in that assembly. One shared instance is registered as IDataSourceApiPackages, and the
 * names are fixed when it is constructed.
 */
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    [SingleInstance(As = new[] { typeof(IDataSourceApiPackages) })]
    public class DataSourceApiPackages : IDataSourceApiPackages
    {
        public AssemblyName CustomUIApi { get; } = typeof(IMarker).Assembly.GetName();

        public AssemblyName MetadataApi { get; } = typeof(IDataSourceMetadataModel).Assembly.GetName();
    }
}
