using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Persistence.Sql;
using Serilog;

namespace GarmeFen.Core.Initialization;

/// <summary>
/// Rewrites every installed content version (dbo.InstalledContent) in the current form: its stored bytes go through
/// its content type's builder (<see cref="ITypedContentBuilder.UpgradeBinary"/>) and are saved back under the same
/// id. One row at a time, so no more than one content's data is held.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IAllContentsUpgrader) })]
public class AllContentsUpgrader : IAllContentsUpgrader
{
    private readonly ZentaRelConnector _connector;
    private readonly IContentBuilderProvider _contentBuilderProvider;
    private readonly ILogger _logger;

    public AllContentsUpgrader(ZentaRelConnector connector, IContentBuilderProvider contentBuilderProvider, ILogger logger)
    {
        _connector = connector;
        _contentBuilderProvider = contentBuilderProvider;
        _logger = logger;
    }

    public void Upgrade(int databaseVersion)
    {
        Guid[] ids;
        using (var context = _connector.FetchContext())
            ids = context.InstalledContents.Select(c => c.Id).ToArray();
        _logger.Information("Upgrading {ContentCount} installed contents from database version {DatabaseVersion}", ids.Length, databaseVersion);

        foreach (var id in ids)
        {
            using var context = _connector.FetchContext();
            var stored = context.InstalledContents.Single(c => c.Id == id);
            stored.Data = _contentBuilderProvider.GetBuilder(stored.Type).UpgradeBinary(stored.Data);
            context.SubmitChanges();
        }
    }
}
