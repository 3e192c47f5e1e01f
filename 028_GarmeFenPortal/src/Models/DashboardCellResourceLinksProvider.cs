/*
 * Turns a dashboard cell's linked resources into drill-target links. Get delegates to
 * LinkedResources, which reads each link's ResourceForRead, filters the results and asks the
 * injected link factory to build one ResourceLink for each resource that remains.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

public class DashboardCellResourceLinksProvider(
    IResourceLinkFactory resourceLinkFactory,
    IConsumerViewCompatibility consumerViewCompatibility,
    IDrillThroughSecurityChecker drillThroughSecurityChecker
) : IDashboardCellResourceLinksProvider
{
    private IResourceLinkFactory _resourceLinkFactory = resourceLinkFactory;
    private IConsumerViewCompatibility _consumerViewCompatibility = consumerViewCompatibility;
    private IDrillThroughSecurityChecker _drillThroughSecurityChecker = drillThroughSecurityChecker;

    public IEnumerable<ResourceLink> Get(IDashboardCellInfo cellInfo) =>
        LinkedResources(cellInfo);

    /// <summary>
    /// The query is deferred, so the compatibility check, the drill-through permission check and
    /// link creation all run again each time the result is enumerated. A resource is kept only when
    /// both checks return true.
    /// </summary>
    private IEnumerable<ResourceLink> LinkedResources(IDashboardCellInfo cellInfo)
    {
        var linkedResources =
            from r in cellInfo.LinkedResources.Select(rr => rr.ResourceForRead).NotNull()
            where
                _consumerViewCompatibility.IsSupported(r.Properties)
                && _drillThroughSecurityChecker.CanDrillThrough(r.Properties)
            select _resourceLinkFactory.CreateDrillTarget(r)!;
        return linkedResources;
    }
}
