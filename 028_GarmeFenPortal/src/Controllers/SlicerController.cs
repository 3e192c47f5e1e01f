/*
 * Handles slicer requests against the slicer held in the current view state. Every action builds a
 * fresh SlicerPresenter around that one slicer and a deferred lookup of the view state's
 * connections, calls one presenter method and returns its result as JSON. Slice groups arrive as
 * identifier objects, request records or JSON strings read with the Pelvazo serializer. Label and
 * type changes are reduced to a small response record, while SlicerSearch and
 * SliceGroupChangeRequest are the request shapes for search and slice group changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Slicers;
using Pelvazo.CubeModel;
using Pelvazo.JsonSerialization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The route attribute sits on the class, so every action is organization-routed and open to
    /// viewers.
    /// </summary>
    [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
    [ViewStateController]
    [TypeScriptService]
    public class SlicerController : Controller
    {
        private readonly IViewStateWithSlicer _resourceViewState;

        public SlicerController(IViewStateWithSlicer resourceViewState)
        {
            _resourceViewState = resourceViewState;
        }
        
        [CreateNewViewState]
        public JsonNetResult<object> Index()
        {
            return new JsonNetResult<object>(Presenter.ClientSliceGroups);
        }

        public JsonNetResult<IList<SliceGroupViewModel>> SliceGroupViewModels()
        {
            return new JsonNetResult<IList<SliceGroupViewModel>>(Presenter.SliceGroupViewModels);
        }

        public JsonNetResult<SliceGroupChangeResponse> UpdateLabelAndDescription(SliceGroupChangeRequest sliceGroupChangeRequest)
        {
            return new JsonNetResult<SliceGroupChangeResponse>(ConvertSliceGroupToChangeResponse(Presenter.UpdateLabelAndDescription(sliceGroupChangeRequest)));
        }

        public JsonNetResult<SliceGroupChangeResponse> UpdateSliceGroupTypes(SliceGroupChangeRequest sliceGroupChangeRequest)
        {
            return JsonNetResult.Create(ConvertSliceGroupToChangeResponse(Presenter.UpdateSliceGroupType(sliceGroupChangeRequest)));
        }

        /// <summary>
        /// Copies only the type, label and description, so the client gets no other slice group
        /// data back after an update.
        /// </summary>
        private static SliceGroupChangeResponse ConvertSliceGroupToChangeResponse(SliceGroup sliceGroup)
        {
            return new SliceGroupChangeResponse()
            {
                NewSliceGroupType = sliceGroup.SliceGroupType,
                Label = sliceGroup.Label,
                Description = sliceGroup.Description,
            };
        }

        public JsonNetResult<ClientSliceGroup> PopulatedSliceGroup(ClientSliceGroupIdentifier sliceGroupIdentifier)
        {
            return new JsonNetResult<ClientSliceGroup>(Presenter.PopulatedSliceGroup(sliceGroupIdentifier));
        }

        public JsonNetResult<ClientSliceGroup> Search(SlicerSearch search)
        {
            var sliceGroup = Presenter.Search(search.SliceGroup, search.SearchText);
            return JsonNetResult.Create(sliceGroup);
        }

        /// <summary>
        /// The slice group arrives as a JSON string and is read with the Pelvazo serializer rather
        /// than model binding.
        /// </summary>
        public JsonNetResult<IReadOnlyCollection<ClientSliceGroup>> UpdateSliceGroup(string clientSliceGroupJson)
        {
            var sliceGroup = clientSliceGroupJson.PelvazoFromJson<ClientSliceGroup>();
            var updatedSliceGroups = Presenter.UpdateSliceGroup(sliceGroup);
            return JsonNetResult.Create(updatedSliceGroups);
        }
        
        public JsonNetResult<SliceTreeNodeChildrenResult> ExpandTuple(string clientSliceGroupJson, IEnumerable<string> memberChain)
        {
            var sliceGroup = clientSliceGroupJson.PelvazoFromJson<TreeClientSliceGroup>();
            // Each string becomes a member with a null hierarchy, in the posted order.
            IEnumerable<IPelvazoMember> members = memberChain.Select(s => new PelvazoMember(s, hierarchy: null));
            var result = Presenter.ExpandTuple(sliceGroup, new MemberChain(members));
            return new JsonNetResult<SliceTreeNodeChildrenResult>(result);
        }

        private SlicerPresenter Presenter
        {
            // A new presenter is built on each access, so no presenter state outlives an action;
            // each action reads Presenter exactly once.
            get { return new SlicerPresenter(
                viewState: new SimpleSlicerControllerState()
                {
                    Slicers = { _resourceViewState.Slicer },
                    GetConnections = () => ((IHasConnectionsViewState)_resourceViewState).Connections
                });
            }
        }
    }
    
    /// <summary>
    /// Body of a Search request: which slice group to search and the text to look for.
    /// </summary>
    public class SlicerSearch
    {
        public ClientSliceGroupIdentifier SliceGroup { get; set; }
        public string SearchText { get; set; }
    }
    
    /// <summary>
    /// Input to UpdateLabelAndDescription and UpdateSliceGroupTypes; both hand the whole record to
    /// the presenter.
    /// </summary>
    [UsedInTypeScript]
    public record SliceGroupChangeRequest
    {
        public Guid SlicerResourceId { get; set; }
        public List<string> Dimensionality { get; set; }
        public SliceGroupTypes NewSliceGroupType { get; set; }
        /// <summary>
        /// Label and Description may be null in a request.
        /// </summary>
        [CanBeNull] public string Label { get; set; }
        [CanBeNull] public string Description { get; set; }
        public ClientConnectionKey ConnectionKey { get; set; }
    }
}
