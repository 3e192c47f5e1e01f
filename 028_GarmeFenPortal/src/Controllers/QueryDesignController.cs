/*
 * Serves JSON to a TypeScript client for an interactive query designer, acting on query
 * placeholders, their tabs and template editor stacks. Most endpoints resolve a PlaceholderHelper
 * from a state pocket key, call one operation on it, and send back its ActionCollection as
 * key/value client actions. Endpoints that change the design first cancel running queries through
 * BannerService, and the drop endpoints also clear designer changes before dropping. An empty
 * placeholder is given a marker tab so that context-menu actions have a tab to act on, and that
 * marker is recognised by a single Guid.Empty tab id. State reached through QueryDesignViewState
 * needs the injected view state to implement IQueryDesignViewState.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using GarmeFen.Portal.Models.DimensionTree;
using GarmeFen.Portal.QueryDesign;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;

using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Resources.Themes;
using Pelvazo.Pooling;
using GarmeFen.Presentation;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [ResourceController]
    public class QueryDesignController : Controller
    {
        #region Constructor

        /// <summary>
        /// Only stores the dependencies. The view state is not checked here, so a view state
        /// without query-design support fails only when an endpoint reads QueryDesignViewState.
        /// </summary>
        public QueryDesignController(
            IQueryViewModelBuilder viewModelBuilder, 
            IResourceViewState viewState, 
            IThemeManager themeManager, 
            IPlaceholderHelperProvider helperProvider,
            ICubeConnectionProvider connectionProvider,
            ILogger log)
        {
            _viewModelBuilder = viewModelBuilder;
            _viewState = viewState;
            _themeManager = themeManager;
            _helperProvider = helperProvider;
            _connectionProvider = connectionProvider;
            _log = log;
        }

        #endregion

        #region Controller API

        #region State

        /// <summary>
        /// Builds the client view model from the current QueryDesign state, the theme manager and
        /// the given pocket key.
        /// </summary>
        public JsonNetResult<QueryViewModel> GetQuery(string statePocketKey)
        {
            return JsonNetResult.CreateForTypeScript(
                _viewModelBuilder.QueryModel(QueryDesign, _themeManager, statePocketKey));
        }

        public JsonNetResult<QueryViewModel> ChangeConnection([FromJsonNetBody] ChangeConnectionRequest request)
        {
            // The new connection is set before GetQuery runs, so the returned model is built
            // against that connection.
            QueryDesignViewState.SetCurrentConnection(_connectionProvider.Connection(request.Connection));
            return GetQuery(request.StatePocketKey);
        }

        #endregion

        #region TabMenu

        public JsonNetResult<ContextMenuItemsResponse> QueryPartContextMenu([FromJsonNetBody] ContextMenuItemsRequest request)
        {
            // The option provider comes from the state pocket key itself, not from
            // _helperProvider.
            var helper = OptionProviderService.FromStatePocketKey<DesignPlaceholderOptionProvider>(request.StatePocketKey);
            return JsonNetResult.CreateForTypeScript(new ContextMenuItemsResponse(
                request.Request.TabIds.ToList(),
                helper.GetContextItems(request.Request).ToList() ));
        }

        public JsonNetResult<ContextMenuItemsResponse> PlaceholderContextMenu(string statePocketKey, Guid placeholderGuid)
        {
            // We first insert a "magic" resource group to indicate an empty placeholder, as the actions need a dummy "tab guid"
            AddContextMarker(statePocketKey, placeholderGuid);

            // Uses Guid.Empty as the only tab id. ContextIsQueryPartWrapper treats that as the
            // marker case when the chosen item comes back through SelectMenuItem.
            return QueryPartContextMenu(new ContextMenuItemsRequest(
                statePocketKey,
                new TabMenuItemsArgs
                    { PlaceholderId = placeholderGuid, TabIds = Guid.Empty.ToEnumerable() }));
        }

        public JsonNetResult<List<QueryPartReference>> AvailableReferences(string editorStatePocketKey, QueryPartReferenceType referenceType)
        {
            // Reads the template from the editor's pocket key. A reference type other than Set,
            // SetComponent or KpiPin gives an empty list.
            var state = new TemplateInstanceEditorController(editorStatePocketKey);
            var parts =
                referenceType == QueryPartReferenceType.Set ? state.Template.GetReferenceableSets()
                : referenceType == QueryPartReferenceType.SetComponent ? state.Template.GetReferenceableSetComponents()
                : referenceType == QueryPartReferenceType.KpiPin ? state.Template.GetReferenceableKpiPins()
                : Enumerable.Empty<IQueryPart>();
            return JsonNetResult.CreateForTypeScript(
                parts.Select(qp => new QueryPartReference(qp.Guid, qp.Caption)).ToList());
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> SelectMenuItem([FromJsonNetBody] ContextItemSelectedRequest request)
        {
            // Cancels running queries first, because the chosen item may change the placeholder's
            // query.
            BannerService.CancelCurrentQueries();

            var helper = PlaceholderHelper(request.StatePocketKey);
            // On a normal click in the empty-placeholder context, the marker tab is inserted again
            // before the item is applied, as PlaceholderContextMenu does. A right-click drag skips
            // this.
            if (!request.IsRightClickDrag && ContextIsQueryPartWrapper(request.TabGuids))
            {
                AddContextMarker(request.StatePocketKey, request.PlaceholderId);
            }
            return ActionCollection(helper.ContextMenuItemSelected(request.PlaceholderId, request.TabGuids, request.Item, request.Index));
        }

        /// <summary>
        /// True only when the sequence is singular and its one element is Guid.Empty. For example,
        /// [Guid.Empty] gives true, while [Guid.Empty, someTab] or a single real tab id gives
        /// false. The sequence is enumerated twice.
        /// </summary>
        internal static bool ContextIsQueryPartWrapper(IEnumerable<Guid> tabGuids)
        {
            return tabGuids.IsSingular() && tabGuids.Single() == Guid.Empty;
        }

        private void AddContextMarker(string statePocketKey, Guid placeholderGuid)
        {
            // Drops the InsertFunction system resource with this placeholder as both source and
            // target, using the PlaceholderDefaultTemplate source. This creates the marker tab.
            PlaceholderHelper(statePocketKey).Drop(new TabDropInfo()
            {
                Source = TabDropSource.PlaceholderDefaultTemplate,
                ResourceIds = SystemResources.InsertFunction.ToEnumerable(),
                SourcePlaceholderId = placeholderGuid,
                SourcePlaceholderStatePocketKey = statePocketKey,
                TargetPlaceholderId = placeholderGuid,
                TargetPlaceholderStatePocketKey = statePocketKey,
            });
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> AddConstant(string statePocketKey, Guid placeholderGuid, string value)
        {
            // The constant goes through the public TabDrop, which means queries are cancelled and
            // designer changes cleared. It is a drop of the Constant system resource from the
            // template explorer onto the placeholder.
            var tabDropResult = TabDrop(new TabDropInfo
            {
                Source = TabDropSource.TemplateExplorer,
                TargetType = TabDropTarget.Placeholder,
                TargetPlaceholderId = placeholderGuid,
                TargetPlaceholderStatePocketKey = statePocketKey,
                ResourceIds = [SystemResources.Constant],
            });
            // Any error action stops the flow here, so no user input is applied.
            if (tabDropResult.Data.Values().OfType<DisplayErrorInfo>().Any())
            {
                return tabDropResult; // Return error messages from the TabDrop back to the client.
            }
            var showInput = tabDropResult.Data.Values().OfType<ShowUserInputInfo>().FirstOrDefault();
            var addTab = tabDropResult.Data.Values().OfType<AddTabInfo>().FirstOrDefault();
            // The drop is expected to ask for user input and to add a tab. The input's tab id and
            // name are needed to apply the value, and the add-tab action is forwarded to the
            // client.
            if (showInput == null || addTab == null)
            {
                return UnexpectedActions(tabDropResult, "adding constant to query placeholder");
            }
            // Applies the supplied value directly in place of the input prompt the drop asked for.
            var actions = ApplyTabUserInputImpl(statePocketKey, placeholderGuid, showInput.TabId, showInput.InputName, value);
            ((List<KeyValuePair<string, object?>>)actions.Actions).Insert(0, new KeyValuePair<string, object?>(ClientAction.AddTabAction, addTab));
            return ActionCollection(actions);
        }

        private JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> UnexpectedActions(JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> dropResult, string operation)
        {
            // Logs the drop's actions as a destructured property. It then returns an empty
            // collection, so the client receives no actions.
            _log.ForContext("Actions", dropResult.Data, true).Error($"Unexpected results when {operation}");
            return ActionCollection(new ActionCollection());
        }

        #endregion

        #region Placeholder Helpers

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> TabClick([FromJsonNetBody] TabDropInfo data)
        {
            // Unlike the drop endpoints, a click neither cancels queries nor clears designer
            // changes.
            return ActionCollection(
                PlaceholderHelper(data.TargetPlaceholderStatePocketKey)
                    .TabClick(data));
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> TabDrop([FromJsonNetBody] TabDropInfo data)
        {
            BannerService.CancelCurrentQueries();

            // The helper is resolved from the target placeholder's pocket key, because that
            // placeholder receives the dropped item.
            var helper = PlaceholderHelper(data.TargetPlaceholderStatePocketKey);
            helper.ClearDesignerChanges();
            return ActionCollection(
                helper.Drop(data));
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> BinDrop(
            [FromJsonNetBody] TabDropInfo data)
        {
            BannerService.CancelCurrentQueries();

            // The bin has no placeholder, so the helper is resolved from the source placeholder's
            // pocket key.
            var helper = PlaceholderHelper(data.SourcePlaceholderStatePocketKey);
            helper.ClearDesignerChanges();
            return ActionCollection(
                helper.DropOnBin(data));
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> ApplyTabUserInput(
            string statePocketKey, Guid placeholderId, Guid tabId, string inputName, string? newValue)
        {
            // Thin wrapper. AddConstant calls the Impl method directly because it needs the
            // ActionCollection before it is wrapped, so it can insert an action.
            return ActionCollection(ApplyTabUserInputImpl(statePocketKey, placeholderId, tabId, inputName, newValue));
        }

        private ActionCollection ApplyTabUserInputImpl(
            string statePocketKey, Guid placeholderId, Guid tabId, string inputName, string? newValue)
        {
            BannerService.CancelCurrentQueries();

            return PlaceholderHelper(statePocketKey).ApplyTabUserInput(placeholderId, tabId, inputName, newValue);
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> CancelTabUserInput(
            string statePocketKey, Guid placeholderId, Guid tabId, string inputName)
        {
            return ActionCollection(
                PlaceholderHelper(statePocketKey).CancelTabUserInput(placeholderId, tabId, inputName));
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> PopulatePlaceholders(string statePocketKey)
        {
            var helper = PlaceholderHelper(statePocketKey);

            // We can also receive null for connection here if the user is attempting to
            // pop up a population dialog at a very inopportune time such as when the connection
            // list option funcs/data sources haven't yet initialised and the first cube listed
            // is null
            return ActionCollection(
                helper.Connection.CanQuery() ? helper.RepopulateAllPlaceholders() : new());
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> ApplyTopEditor([FromJsonNetBody] ApplyFunctionRequest request)
        {
            BannerService.CancelCurrentQueries();

            // Only parameters marked enabled reach the editor. A Slider control type stays Slider,
            // and every other control type becomes a TextBox. The name, description and limits are
            // copied as they are.
            var helper = new TemplateInstanceStackController(request.StackStatePocketKey);
            return ActionCollection(
                helper.ApplyTopEditor(
                    request.FieldValues,
                    request.Parameters.Where(f => f.Value.IsEnabled).ToDictionary(
                        f => f.Key,
                        f => new ResourceTemplateFieldInfo
                        {
                            Name = f.Value.Name,
                            Description = f.Value.Description,
                            ControlType = f.Value.ControlType == QueryParameterControlType.Slider
                            ? ResourceTemplateFieldUserInputControlType.Slider
                            : ResourceTemplateFieldUserInputControlType.TextBox,
                            Minimum = f.Value.Minimum,
                            Maximum = f.Value.Maximum,
                        })));
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> CancelTopEditor(string stackStatePocketKey)
        {
            var helper = new TemplateInstanceStackController(stackStatePocketKey);
            return ActionCollection(helper.DiscardTopEditor());
        }

        public JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> FetchQueryDiagnosis(string stackStatePocketKey, string helperStatePocketKey)
        {
            var stackHelper = new TemplateInstanceStackController(stackStatePocketKey);
            // A diagnosis recorded in the view state takes priority. Its own helper and exception
            // are used, and helperStatePocketKey is ignored.
            var queryDiagnosis = QueryDesignViewState.QueryPlaceholderDiagnosis();
            if (queryDiagnosis is null)
            {
                return ActionCollection(stackHelper.FetchQueryDiagnosis(helperStatePocketKey));
            }
            return ActionCollection(stackHelper.FetchQueryDiagnosis(queryDiagnosis.PlaceholderHelper, queryDiagnosis.DiagnosisException));
        }

        private PlaceholderHelper PlaceholderHelper(string statePocketKey)
        {
            // Each call asks the provider again, so callers that need the same helper twice keep
            // it in a local.
            return _helperProvider.ForStatePocket(statePocketKey);
        }

        #endregion

        #endregion

        #region Fields

        private readonly IQueryViewModelBuilder _viewModelBuilder;
        private readonly IResourceViewState _viewState;
        private readonly IThemeManager _themeManager;
        private readonly IPlaceholderHelperProvider _helperProvider;
        private readonly ICubeConnectionProvider _connectionProvider;
        private readonly ILogger _log;

        #endregion

        #region General

        /// <summary>
        /// Goes through QueryDesignViewState, so it throws the same exception when query design is
        /// unsupported.
        /// </summary>
        private QueryDesignState QueryDesign => QueryDesignViewState.QueryDesign;

        /// <summary>
        /// Evaluated on every access. It throws InvalidOperationException naming the view state's
        /// type when that type lacks IQueryDesignViewState.
        /// </summary>
        private IQueryDesignViewState QueryDesignViewState =>
            _viewState as IQueryDesignViewState
            ?? throw new InvalidOperationException($"{_viewState.GetType().Name} doesn't support query design");

        #region Util

        private static JsonNetResult<IEnumerable<KeyValuePair<string, object?>>> ActionCollection(ActionCollection collection)
        {
            // Every action endpoint returns this shape: the collection's entries as key/value
            // pairs, serialised for the TypeScript client.
            return JsonNetResult.CreateForTypeScript(collection.AsEnumerable());
        }

        #endregion

        #endregion
    }
}
