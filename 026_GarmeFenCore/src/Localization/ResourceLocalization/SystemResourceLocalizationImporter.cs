using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// System content lives in the assemblies (ISystemContentInfoProvider): each table's rows go into the system resource
/// with the row's id, loaded from its embedded XML, which is then written back (as SystemResourceUpgrader writes it).
/// </summary>
[InstancePerDependency(As = new[] { typeof(ISystemResourceLocalizationImporter) })]
public class SystemResourceLocalizationImporter : ISystemResourceLocalizationImporter
{
    private readonly ISystemContentInfoProvider systemContentInfoProvider;
    private readonly ISingleResourceLocalizationUpdater updater;
    private readonly IEmbeddedResourceXmlWriter embeddedResourceXmlWriter;

    public SystemResourceLocalizationImporter(ISystemContentInfoProvider systemContentInfoProvider, ISingleResourceLocalizationUpdater updater, IEmbeddedResourceXmlWriter embeddedResourceXmlWriter)
    {
        this.systemContentInfoProvider = systemContentInfoProvider;
        this.updater = updater;
        this.embeddedResourceXmlWriter = embeddedResourceXmlWriter;
    }

    public void Import(IReadOnlyCollection<ResourceLocalizationTable> resourceLocalizationTables)
    {
        var rowsByResource = resourceLocalizationTables.SelectMany(t => t.Rows ?? new List<ResourceLocalizationRow>()).ToLookup(r => r.ResourceId);
        foreach (var info in systemContentInfoProvider.GetSystemContentInfo().Where(i => rowsByResource.Contains(i.Id)))
        {
            var resource = Resource.LoadResource(info.GetResourceXml());
            updater.UpdateLocalizations(resource, rowsByResource[info.Id]);
            embeddedResourceXmlWriter.Write(info.Assembly, info.EmbeddedResourceName, resource);
        }
    }
}
