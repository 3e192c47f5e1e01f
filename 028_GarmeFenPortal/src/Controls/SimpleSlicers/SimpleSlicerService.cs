/*
 * Exposes slicer operations as script-callable web methods. Each call builds a new
 * SimpleSlicerController from the state pocket key, parses any JSON arguments, and hands the work
 * to that controller while holding a session lock. Tree expansion, search and slice-group fetches
 * take the read lock. FetchQueryDiagnosis and UpdateSliceGroup take the write lock.
 * ClientSliceGroupIdentifier is the type that identifier JSON is parsed into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Web.Script.Services;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation;
using GarmeFen.Resources.Slicers;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.SimpleSlicers;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class SimpleSlicerService : WebService
{
    [WebMethod]
    public SliceTreeNodeChildrenResult ExpandTuple(string statePocketKey, string clientSliceGroupJson,
        IEnumerable<string> memberChain)
    {
        // The lock is disposed when the using block ends, so it is released even if parsing or the
        // controller throws.
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            // The service keeps no state between requests, so every call rebuilds its controller
            // from the state pocket key.
            var controller = new SimpleSlicerController(statePocketKey);
            var clientSliceGroup = clientSliceGroupJson.LegacyParseJson<TreeClientSliceGroup>();
            // Select keeps the incoming order, so the chain lists members in the order the client
            // sent them, each created with no hierarchy.
            var memberChainObject = new MemberChain(memberChain.Select(s => new PelvazoMember(s, hierarchy: null)));
            return controller.ExpandTuple(clientSliceGroup, memberChainObject);
        }
    }

    [WebMethod]
    public ClientSliceGroup Search(string statePocketKey, string sliceGroupIdentifierJson, string searchText)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new SimpleSlicerController(statePocketKey);
            var sliceGroupIdentifier = sliceGroupIdentifierJson.LegacyParseJson<ClientSliceGroupIdentifier>();

            return controller.Search(sliceGroupIdentifier, searchText);
        }
    }

    [WebMethod]
    public ActionCollection FetchQueryDiagnosis(string statePocketKey, string templateInstanceStackStatePocketKey)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new SimpleSlicerController(statePocketKey);
            return controller.FetchQueryDiagnosis(templateInstanceStackStatePocketKey);
        }
    }

    [WebMethod]
    public IList<ClientSliceGroup> GetSliceGroups(string statePocketKey)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new SimpleSlicerController(statePocketKey);
            return controller.ClientSliceGroups;
        }
    }

    [WebMethod]
    public ClientSliceGroup FetchSliceGroupSlices(string statePocketKey, string sliceGroupIdentifierJson)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var sliceGroupIdentifier = sliceGroupIdentifierJson.LegacyParseJson<ClientSliceGroupIdentifier>();
            var controller = new SimpleSlicerController(statePocketKey);
            return controller.PopulatedSliceGroup(sliceGroupIdentifier);
        }
    }

    [WebMethod]
    public IReadOnlyCollection<ClientSliceGroup> UpdateSliceGroup(string statePocketKey, string clientSliceGroupJson)
    {
        // This call sits outside the using block, so it runs before the write lock is requested.
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new SimpleSlicerController(statePocketKey);

            // The full group JSON is parsed here, unlike Search and FetchSliceGroupSlices, which
            // parse only an identifier.
            var clientSliceGroup = clientSliceGroupJson.LegacyParseJson<ClientSliceGroup>();
            return controller.UpdateSliceGroup(clientSliceGroup);
        }
    }
}

/// <summary>
/// JSON identifier arguments are parsed into this type before the controller uses them to pick a
/// slice group.
/// </summary>
[AllowLegacyDeserialization]
public class ClientSliceGroupIdentifier
{
    public Guid SlicerResourceId { get; set; }
    public ConnectionKey ConnectionKey { get; set; }
    public List<string> Dimensionality { get; set; }
}
