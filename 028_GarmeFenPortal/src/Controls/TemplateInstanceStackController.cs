/*
 * Manages a stack of template-instance editors opened on top of a query design, and holds all of
 * its state in a TemplateInstanceStackState stored in a state pocket looked up by key. Editors are
 * pushed when opened directly or while exposing a faulty query part. The top editor can then be
 * refreshed, applied into the placeholder helper beneath it, or discarded. Each operation answers
 * with an ActionCollection of client actions. Resource extraction is split across two calls:
 * ExtractResource stores a pending extraction and requests a save-as, and OnResourceSavedAs
 * completes it when a matching event arrives.
 */
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core;
using GarmeFen.Resources.Themes;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;
using Pelvazo.ActivityLogging;
using Pelvazo.Exceptions;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls;

/// <summary>
/// Its fields hold only injected services; the editor stack, client id, theme manager and pending
/// extraction are all read through State, so controllers built with the same state pocket key share
/// them.
/// </summary>
public class TemplateInstanceStackController {
     private const string TemplateInstanceEditorsKey = "TemplateInstanceEditors";

     /// <summary>
     /// These are assigned in the constructor's injection callback; they are null until that
     /// callback has run.
     /// </summary>
     private IUserActionLogger _userActionLogger = default!;
     private IResourceRepository _resourceRepository = default!;
     private Portal.QueryDesign.IQueryViewModelBuilder _viewModelBuilder = default!;
     private DisplayErrorInfoFactory _errorInfoFactory = default!;
     /// <summary>
     /// When true, editors are sent to the client as view models from the query view model builder;
     /// when false, they are sent as rendered HTML plus scripts.
     /// </summary>
     internal bool UsingQueryDesignPanel {
          get => State.UsingQueryDesignPanel;
          set => State.UsingQueryDesignPanel = value;
     }

     /// <summary>
     /// Each entry pairs an editor id (Key) with the state pocket key of that editor's controller
     /// (Value). The top entry is the one that RefreshTopEditor, ApplyTopEditor and
     /// DiscardTopEditor act on.
     /// </summary>
     public Stack<KeyValuePair<string, string>> TemplateInstanceEditors => this.State.TemplateInstanceEditors;

     // The placeholders that we started with prior to any template-instance-editing
     public IList<string> BasePlaceholderIds => this.State.BasePlaceholderIds;

     /// <summary>
     /// The init-only setter writes through State, so it works only after StatePocket has been
     /// obtained. Other controllers on the same pocket read the stored value.
     /// </summary>
     public string StackControlClientId {
          get => State.StackControlClientId;
          private init => State.StackControlClientId = value;
     }

     // State that it is ok to hang onto in the property bag

     public IStatePocket StatePocket { get; }

     /// <summary>
     /// Unlike the stack, this list lives on the instance and not in the state pocket, so a new
     /// controller built on the same key starts with it empty.
     /// </summary>
     public IList<DisplayErrorInfo> ErrorsToDisplay { get; } = [];

     /// <summary>
     /// Resolves the services first, then gets the state pocket for the key. The State object
     /// inside the pocket is created lazily on first access, not here.
     /// </summary>
     public TemplateInstanceStackController(string statePocketKey) {
          Portal.Modules.FakeInjection.Construct.With<IUserActionLogger, IResourceRepository, Portal.QueryDesign.IQueryViewModelBuilder, DisplayErrorInfoFactory>((userActionLogger, resourceRepository, viewModelBuilder, errorInfoFactory) => {
               _userActionLogger = userActionLogger;
               _resourceRepository = resourceRepository;
               _viewModelBuilder = viewModelBuilder;
               _errorInfoFactory = errorInfoFactory;
          });
          StatePocket = StaticStatePocketProvider.GetSafe(statePocketKey);
          Controller.RegisterInStatePocket(StatePocket, typeof(ExtractToResourceController));
     }

     /// <summary>
     /// The base constructor runs first, so StatePocket already exists when the client id is
     /// written through State.
     /// </summary>
     public TemplateInstanceStackController(string statePocketKey, string stackControlClientId) : this(statePocketKey) => StackControlClientId = stackControlClientId;

     /// <summary>
     /// Call the editor directly
     /// </summary>
     public TemplateInstanceEditor AddTemplateInstanceEditor(Guid templateInstanceId, PlaceholderHelper subjacentHelper) {
          // Pushes the editor entry first, then wraps the controller in an editor whose id matches
          // the pushed Key.
          TemplateInstanceEditorController controller = AddTemplateInstanceEditorInfo(templateInstanceId, subjacentHelper);
          return new TemplateInstanceEditor(TemplateInstanceEditorId(controller), controller, ThemeManager);
     }

     /// <summary>
     /// Used for query design onto which editor isn't being added
     /// </summary>
     public TemplateInstanceEditorController AddTemplateInstanceEditorInfo(Guid templateInstanceId, PlaceholderHelper subjacentHelper) {
          // The controller is built around an info for the template instance and the helper it is
          // edited on top of, and it receives this stack as its owner.
          var controller = new TemplateInstanceEditorController(new TemplateInstanceInfo(templateInstanceId, subjacentHelper), this);
          // Only the id and the controller's state pocket key are kept. Later calls rebuild the
          // controller from the key alone with new TemplateInstanceEditorController(key).
          TemplateInstanceEditors.Push(new KeyValuePair<string, string>(TemplateInstanceEditorId(controller), controller.StatePocket.StatePocketKey));
          return controller;
     }

     /// <summary>
     /// The id is derived solely from the pocket key, so the same controller always yields the same
     /// id. The key must parse as a Guid, or the Guid constructor throws.
     /// </summary>
     private static string TemplateInstanceEditorId(TemplateInstanceEditorController controller) => new Guid(controller.StatePocket.StatePocketKey).ToHexString();

     /// <summary>
     /// Records an error for the faulty part without opening any editors. If no placeholder
     /// contains the target part, the error gets an empty client id and a null placeholder id.
     /// </summary>
     public void ExposeFaultyQueryPart(QueryPartDiagnosisException queryPartException, PlaceholderHelper baseHelper) {
          ExposedQueryPartInfo info = InternalExposeQueryPart(baseHelper, queryPartException.FaultyQueryPartId, openEditors: false);
          DisplayErrorInfo errorInfo = _errorInfoFactory.ErrorInfo(queryPartException, info.FieldId);
          errorInfo.BasePlaceholderClientId = info.QueryPartPlaceholder?.PlaceholderClientId ?? string.Empty;
          errorInfo.PlaceholderId = info.QueryPartPlaceholder?.PlaceholderGuid;
          ErrorsToDisplay.Add(errorInfo);
     }

     /// <summary>
     /// Finds the field id to blame and the placeholder holding the target part. When openEditors
     /// is true, it also pushes one editor per template instance on the path to that part and
     /// returns the editor infos.
     /// </summary>
     private ExposedQueryPartInfo InternalExposeQueryPart(PlaceholderHelper baseHelper, Guid queryPartId, bool openEditors) {
          IQueryPart faultyQueryPart = baseHelper.FindQueryPart(queryPartId);

          // first, find all ancestors (including self) that aren't in a subordinate discoverable placeholder, but filter off all the ancestors at the top that aren't contained in a slicing context
          // we'll order them from highest ancestor to lowest
          var ancestry = QueryPartTraversal.GetAncestryWithSelf(baseHelper.Query, faultyQueryPart)
                                           .Reverse()
                                           .SkipWhile(qp => baseHelper.FindPlaceholderContainingQueryPart(qp.Guid) is null)
                                           .ToArray();

          // filter out everything above an ancestor that is not a Hierarchy, EmbeddedQueryContainer or SetComponentContainerSet
          // since we can't expose the sets and the members children of those are all represented as Levels, which we also can't expose anyway
          // e.g. this is called from CalculatedMemberProperty, so we need to also expose that. The property might have no ancestry at that point though,
          //    e.g. if the field is removed, so instead of killing the ancestry, only do that if there's something there
          IExternalQueryPartContainer? externalHostIfApplicable = ancestry.OfType<IExternalQueryPartContainer>().FirstOrDefault();
          // The first external container from the top becomes the target in place of the faulty
          // part, and the ancestry is trimmed with Before.
          if (externalHostIfApplicable is not null) {
               ancestry = ancestry.Before(externalHostIfApplicable)
                                  .ToArray();
               queryPartId = externalHostIfApplicable.Guid;
          }

          // A SetComponentContainerSet left as the lowest remaining ancestor overrides the target
          // id, including one already taken from an external host.
          SetComponentContainerSet? setContainerIfLastAncestry = ancestry.LastOrDefault() as SetComponentContainerSet;
          if (setContainerIfLastAncestry is not null) {
               queryPartId = setContainerIfLastAncestry.Guid;
          }

          // last, find the discoverable placeholder that contains the last ancestor
          // then open up editors for all the discoverable placeholders that
          // contain any of the remaining ancestors
          List<TypedTemplateInstance> templateInstances = ancestry.OfType<TypedTemplateInstance>().ToList();
          // By default the field id is the target part's Guid in its standard string form.
          string                      fieldId           = queryPartId.ToString();
          // A faulty template instance that has unqualified fields also gets an editor, added last
          // so it is the innermost one. The field id becomes its first field name with every
          // leading '@' removed; for example, "@@Region" becomes "Region".
          if (faultyQueryPart is TypedTemplateInstance faultyTemplateInstance && faultyTemplateInstance.UnqualifiedFields.Any()) {
               templateInstances.Add(faultyTemplateInstance);
               fieldId = faultyTemplateInstance.UnqualifiedFields.First().TrimStart('@');
          }

          // helper tracks the level currently being searched. It starts at the base helper and
          // descends into each newly opened editor's helper.
          var helper = baseHelper;
          TypedQueryPlaceholder? placeholderWithFault = helper.FindPlaceholderContainingQueryPart(queryPartId);
          var addedEditors = new List<AddTemplateInstanceEditorInfo>();
          // With openEditors false, or when the base helper has no placeholder for the target, no
          // editors are pushed and the base-level placeholder (possibly null) is returned.
          if (openEditors && placeholderWithFault is not null) {
               foreach (TypedTemplateInstance templateInstance in templateInstances) {
                    (AddTemplateInstanceEditorInfo editInfo, TemplateInstanceEditorController controller) = OpenTemplateInstanceEditor(templateInstance, helper, placeholderWithFault);
                    addedEditors.Add(editInfo);
                    // Marks the placeholder and tab being designed on the helper the editor was
                    // opened from, before moving down to the editor's own helper.
                    helper.DesignerPlaceholderGuid = placeholderWithFault.PlaceholderGuid;
                    helper.DesignerTabGuid = templateInstance.Guid;
                    helper = controller.PlaceholderHelper;
                    // Looks for the target again inside the new editor. If it is absent, opening
                    // stops, and the result carries a null placeholder even though editors were
                    // already pushed.
                    placeholderWithFault = helper.FindPlaceholderContainingQueryPart(queryPartId);
                    if (placeholderWithFault is null) {
                         break;
                    }
               }
          }

          return new ExposedQueryPartInfo(fieldId, placeholderWithFault, addedEditors);
     }

     /// <summary>
     /// Both branches push onto the stack. They differ only in what they return: a view model in
     /// query-design-panel mode, or extracted editor markup placed relative to the subjacent
     /// placeholder's client id and this stack's client id.
     /// </summary>
     private (AddTemplateInstanceEditorInfo addEditorInfo, TemplateInstanceEditorController controller) OpenTemplateInstanceEditor(TypedTemplateInstance ancestorTemplateInstance, PlaceholderHelper subjacentHelper,
          TypedQueryPlaceholder                                                                                                   subjacentPlaceholder) {
          TemplateInstanceEditorController controller;
          if (UsingQueryDesignPanel) {
               controller = AddTemplateInstanceEditorInfo(ancestorTemplateInstance.Guid, subjacentHelper);
               AddTemplateInstanceEditorInfo addEditorInfo = new AddTemplateInstanceEditorInfo {
                    Model = _viewModelBuilder.TemplateInstanceModel(controller.StatePocket.StatePocketKey, controller.Template, ThemeManager)
               };
               return (addEditorInfo, controller);
          } else {
               TemplateInstanceEditor editor = AddTemplateInstanceEditor(ancestorTemplateInstance.Guid, subjacentHelper);
               return (PlaceholderHelper.ExtractAddEditorInfo(editor, subjacentPlaceholder.PlaceholderClientId, StackControlClientId), editor.Controller);
          }
     }


     /// <summary>
     /// Peek throws InvalidOperationException on an empty stack. The controller is rebuilt from its
     /// pocket key, the designer-tab check runs before the light validation, and the first of these
     /// to return any action ends the call with that response.
     /// </summary>
     public ActionCollection RefreshTopEditor(Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields) {
          KeyValuePair<string, string> applyingToEditor = TemplateInstanceEditors.Peek();
          var topMostController = new TemplateInstanceEditorController(applyingToEditor.Value);
          ActionCollection          resp                = topMostController.ValidateNoDesignerTabs();
          if (resp.Actions.Any()) {
               return resp;
          }

          // Only generated user input is validated here. Any returned action is treated as a
          // validation result and sent back without re-rendering.
          resp = topMostController.ApplyChanges(fieldValues, templateFields, onlyValidateGeneratedUserInput: true);
          if (resp.Actions.Any()) {
               return resp;
          }

          // resp has no actions at this point, so the response holds only the replace action.
          return RefreshEditor(topMostController, resp, applyingToEditor.Key);
     }

     /// <summary>
     /// Appends a ReplaceTemplateInstanceEditorAction to the given response and keeps the actions
     /// already in it, such as the validation results passed in by ApplyTopEditor.
     /// </summary>
     private ActionCollection RefreshEditor(TemplateInstanceEditorController editorController, ActionCollection response, string editorKey) {
          if (UsingQueryDesignPanel) {
               response.Add(ClientAction.ReplaceTemplateInstanceEditorAction,
                            new AddTemplateInstanceEditorInfo {
                                 Model = _viewModelBuilder.TemplateInstanceModel(editorController.StatePocket.StatePocketKey, editorController.Template, ThemeManager)
                            });
          } else {
               ControlRenderData renderData = new TemplateInstanceEditor(editorKey, editorController, ThemeManager).ExtractControlContent(StackControlClientId);

               var addEditorInfo = new AddTemplateInstanceEditorInfo {
                    Html = renderData.Html
               };
               addEditorInfo.Scripts.AddRange(renderData.Scripts);
               response.Add(ClientAction.ReplaceTemplateInstanceEditorAction, addEditorInfo);
          }

          return response;
     }


     /// <summary>
     /// Applies the top editor in full. The editor is popped only after validation, applying the
     /// template instance, and applying designer changes all succeed without a display-error
     /// action.
     /// </summary>
     public ActionCollection ApplyTopEditor(Dictionary<string, string> fieldValues, Dictionary<string, ResourceTemplateFieldInfo> templateFields) {
          KeyValuePair<string, string> topStatePocketKey      = TemplateInstanceEditors.Peek();
          var                          topMostController      = new TemplateInstanceEditorController(topStatePocketKey.Value);
          ActionCollection             invalidChangesResponse = topMostController.ApplyChanges(fieldValues, templateFields, onlyValidateGeneratedUserInput: false);
          // On invalid input the editor stays on the stack and is re-rendered together with the
          // validation actions.
          if (invalidChangesResponse.Actions.Any()) {
               return RefreshEditor(topMostController, invalidChangesResponse, topStatePocketKey.Key);
          }

          PlaceholderHelper subjacentHelper = topMostController.Template.SubjacentHelper;
          try {
               subjacentHelper.ApplyTemplateInstance(topMostController.Template.TypedTemplateInstance);
          } catch (QueryPartDiagnosisException queryException) {
               // Blames the first element returned by GetAncestry when it is a
               // SetComponentContainerSet, and otherwise the faulty part itself. The stack is left
               // unchanged.
               Guid faultyQueryPartId = (QueryPartTraversal.GetAncestry(topMostController.PlaceholderHelper.DisplayQuery, queryException.FaultyQueryPartId).FirstOrDefault() as SetComponentContainerSet)?.Guid ?? queryException.FaultyQueryPartId;
               return new ActionCollection {
                    {
                         ClientAction.DisplayErrorAction, _errorInfoFactory.ErrorInfo(queryException, faultyQueryPartId.ToString())
                    }
               };
          } catch (LocalizedException te) {
               // A localized exception becomes a displayed error only if it has an advanced
               // message. Otherwise it is rethrown with the stack untouched.
               if (te.AdvancedErrorMessage.IsNotEmpty()) {
                    return new ActionCollection {
                         {
                              ClientAction.DisplayErrorAction, _errorInfoFactory.ErrorInfo(te)
                         }
                    };
               }

               throw;
          }

          ActionCollection response              = subjacentHelper.ApplyDesignerChanges(topMostController.Template);
          // A DisplayErrorAction from applying designer changes keeps the editor open and its
          // state intact.
          var              abortingOnErrorToDisplay = response.Actions.Any(a => a.Key == ClientAction.DisplayErrorAction);
          if (!abortingOnErrorToDisplay) {
               // The pop happens before the emptiness check, so closing the last editor is what
               // adds the view, parameter and unsaved-changes updates.
               TemplateInstanceEditors.Pop();
               response.Add(ClientAction.RemoveTemplateInstanceEditorAction);
          }

          if (!abortingOnErrorToDisplay && TemplateInstanceEditors.None()) {
               response.Add(ClientAction.UpdateViewAction);
               response.Add(ClientAction.UpdateParametersAction);
               response.Add(ClientAction.MarkAsUnsavedChangesAction);
          }

          if (abortingOnErrorToDisplay) {
               return response;
          }

          // The popped editor's state pocket is cleared only after a successful apply; on the
          // error paths it stays available for the still-open editor.
          topMostController.StatePocket.ClearRecursively();
          return response;
     }


     /// <summary>
     /// Each DiscardTopEditor call pops one entry, so the loop ends once the stack is empty. The
     /// individual responses are dropped.
     /// </summary>
     public void DiscardEntireStack() {
          while (TemplateInstanceEditors.Any()) {
               DiscardTopEditor();
          }
     }

     public ActionCollection DiscardTopEditor() {
          // Pop throws InvalidOperationException on an empty stack. The controller is rebuilt
          // before its pocket is cleared, because it reads its template from that pocket.
          KeyValuePair<string, string> topStatePocketKey = TemplateInstanceEditors.Pop();
          var                          topMostController = new TemplateInstanceEditorController(topStatePocketKey.Value);
          ActionCollection             response          = topMostController.Template.SubjacentHelper.DiscardDesignerChanges();
          StaticStatePocketProvider.GetSafe(topStatePocketKey.Value).ClearRecursively();
          response.Add(ClientAction.RemoveTemplateInstanceEditorAction);
          // Removes any UpdateViewAction produced by discarding. ToArray takes a snapshot so that
          // removal doesn't change the collection being enumerated.
          response.Actions.Where(a => a.Key == ClientAction.UpdateViewAction)
                  .ToArray()
                  .ForEach(a => response.Actions.Remove(a));
          return response;
     }


     /// <summary>
     /// With an empty stack, this returns the given key itself.
     /// </summary>
     public string FindBasePlaceholderHelperKey(string topHelperStatePocketKey) => ParentPlaceholderHelperKeys(topHelperStatePocketKey).Last();

     /// <summary>
     /// Stack&lt;T&gt; enumerates from top to bottom. With editors E1 and then E2 pushed, it yields
     /// the given key, then E2's subjacent key, then E1's, so the base helper's key comes last.
     /// Controllers are rebuilt lazily as the sequence is read.
     /// </summary>
     public IEnumerable<string> ParentPlaceholderHelperKeys(string topHelperStatePocketKey) {
          yield return topHelperStatePocketKey;
          foreach (TemplateInstanceEditorController editor in TemplateInstanceEditors.Select(kv => new TemplateInstanceEditorController(kv.Value))) {
               yield return editor.Template.SubjacentHelperStatePocketKey;
          }
     }

     /// <summary>
     /// With no editors open, every helper counts as the top one. Otherwise, the helper counts only
     /// if the top editor's controller holds a helper with its pocket key.
     /// </summary>
     public bool IsTopHelper(PlaceholderHelper helper) {
          if (TemplateInstanceEditors.None()) {
               return true;
          }

          var topMostTemplateEdtitorController = new TemplateInstanceEditorController(TemplateInstanceEditors.Peek().Value);
          return topMostTemplateEdtitorController.ContainsHelperWithStatePocketKey(helper.StatePocketKey);
     }

     public void ExtractResource(ExtractToResourceCommand command) {
          var helper = PlaceholderHelper.FromStatePocketKey(command.PlaceholderHelperStatePocketKey);
          // The parts are looked up by id in the helper and cloned for external use against its
          // DisplayQuery. An unknown id fails in FindQueryPart before anything is stored.
          IReadOnlyList<IQueryPart> extractedQueryParts = command.QueryPartIds.Select(helper.FindQueryPart).ToArray().CloneForExternalUse(helper.DisplayQuery);
          var extractionInfo = new ResourceExtractorFactory().Create(command.ResourceType).ExtractResource(extractedQueryParts, helper.Connection);
          // Stored in the shared state so that OnResourceSavedAs, possibly called on another
          // controller over the same pocket, can finish the extraction.
          PendingResourceExtraction = new PendingResourceExtraction(helper.StatePocketKey, extractionInfo);
          EventManager.Current.RequestSaveResourceAs(this, new SaveResourceAsEventArgs {
               Resource = PendingResourceExtraction.Resource
          });
     }

     internal void OnResourceSavedAs(object? sender, ResourceSavedAsEventArgs e) {
          // Events for any other resource, or events arriving with nothing pending, are ignored.
          if (PendingResourceExtraction is not null && e.ResourceId == PendingResourceExtraction.Resource.Id) {
               RemapResult remappedUniqueIds;
               using (ITimedActivity timedOperation = _userActionLogger.SaveAs()) {
                    remappedUniqueIds = _resourceRepository.SaveAs(PendingResourceExtraction.Resource, e.DestinationFolderId, e.Name, e.Description);
                    _userActionLogger.SetDetails(timedOperation, PendingResourceExtraction.Resource);
               }

               // If replacement throws, the exception escapes before PendingResourceExtraction is
               // cleared, so the pending extraction stays stored.
               TryReplaceOriginalQueryPart(PendingResourceExtraction, remappedUniqueIds.RemappedUniqueIds);
               EventManager.Current.InvokeActiveResourceChanged();
               EventManager.Current.InvokeLoadResourceRequest(this, new ResourceLoadRequestEventArgs(PendingResourceExtraction.Resource.Id));
               PendingResourceExtraction = null;
          }
     }

     /// <summary>
     /// The original part is replaced before the id remappings are queued. Only LocalizedException
     /// raises the error event before being rethrown; other exceptions propagate without it.
     /// </summary>
     private void TryReplaceOriginalQueryPart(PendingResourceExtraction pendingResourceExtraction, IReadOnlyDictionary<Guid, Guid> remappedUniqueIds) {
          try {
               pendingResourceExtraction.ReplaceOriginalQueryPart();
               pendingResourceExtraction.SourcePlaceholderHelper.AddPendingUniqueIdRemappings(remappedUniqueIds);
          } catch (LocalizedException ex) {
               EventManager.Current.InvokeErrorOccurred(this, TemplateInstanceEditorText.Error_ExtractFailed, ex.Message);
               throw;
          }
     }

     /// <summary>
     /// Backed by State, so it lives in the state pocket, not on this instance.
     /// </summary>
     private PendingResourceExtraction? PendingResourceExtraction {
          get => State.PendingResourceExtraction;
          set => State.PendingResourceExtraction = value;
     }

     /// <summary>
     /// Reuses the query's last diagnosable exception. If there is none, it diagnoses again, and a
     /// diagnosis that throws nothing results in an "unavailable" error instead of an exposed part.
     /// </summary>
     public ActionCollection FetchQueryDiagnosis(string helperStatePocketKey) {
          var       helperToInspect   = PlaceholderHelper.FromStatePocketKey(helperStatePocketKey);
          var diagnosisException = helperToInspect.Query.LastDiagnosableException;
          if (diagnosisException is null) {
               try {
                    helperToInspect.Query.RefreshDimensionalityAndDiagnose(helperToInspect.Connection);
                    return new ActionCollection {
                         {
                              ClientAction.DisplayErrorAction, new DisplayErrorInfo(GarmeFen.Resources.Query.QueryText.Error_QueryDiagnosisUnavailable)
                         }
                    };
               } catch (QueryPartDiagnosisException queryDiagnosisException) {
                    diagnosisException = queryDiagnosisException;
               }
          }

          return FetchQueryDiagnosis(helperToInspect, diagnosisException);
     }

     /// <summary>
     /// Opens editors down to the faulty part, then emits one AddTemplateInstanceEditorAction per
     /// editor in the order they were opened, with animation suppressed, followed by a single
     /// DisplayErrorAction.
     /// </summary>
     public ActionCollection FetchQueryDiagnosis(PlaceholderHelper helperToInspect, QueryPartDiagnosisException diagnosisException) {
          var response = new ActionCollection();
          
          ExposedQueryPartInfo info = InternalExposeQueryPart(helperToInspect, diagnosisException.FaultyQueryPartId, openEditors: true);

          foreach (AddTemplateInstanceEditorInfo addEditorInfo in info.AddedTemplateEditors) {
               addEditorInfo.SuppressAnimate = true;
               response.Add(ClientAction.AddTemplateInstanceEditorAction, addEditorInfo);
          }

          string errorPlaceholderId = info.QueryPartPlaceholder?.PlaceholderClientId ?? string.Empty;
          DisplayErrorInfo faultDiagnosisActionInfo = _errorInfoFactory.ErrorInfo(diagnosisException, info.FieldId);
          faultDiagnosisActionInfo.BasePlaceholderClientId = errorPlaceholderId;
          faultDiagnosisActionInfo.PlaceholderId           = info.QueryPartPlaceholder?.PlaceholderGuid;
          response.Add(ClientAction.DisplayErrorAction, faultDiagnosisActionInfo);
          return response;
     }

     /// <summary>
     /// Null until set, yet it is passed to every editor and view model built here.
     /// </summary>
     public IThemeManager ThemeManager {
          get => State.ThemeManager;
          set => State.ThemeManager = value;
     }

     /// <summary>
     /// Creates the state on first read and stores it under the type's name, so every controller on
     /// the same pocket finds the same object.
     /// </summary>
     private TemplateInstanceStackState State {
          get {
               var state = StatePocket[nameof(TemplateInstanceStackState)] as TemplateInstanceStackState;
               if (state is null) {
                    StatePocket[nameof(TemplateInstanceStackState)] = state = new TemplateInstanceStackState();
               }

               return state;
          }
     }

     /// <summary>
     /// FieldId names what to highlight, QueryPartPlaceholder may be null, and AddedTemplateEditors
     /// is empty when no editors were opened.
     /// </summary>
     private record ExposedQueryPartInfo(
          string                                              FieldId,
          TypedQueryPlaceholder?                              QueryPartPlaceholder,
          IReadOnlyCollection<AddTemplateInstanceEditorInfo> AddedTemplateEditors);
}


/// <summary>
/// One instance per state pocket, created by TemplateInstanceStackController.State.
/// </summary>
internal class TemplateInstanceStackState {
     public string                                                      StackControlClientId { get; set; } = default!;

     public PendingResourceExtraction?                                  PendingResourceExtraction { get; set; }

     /// <summary>
     /// Entries are (editor id, controller state pocket key) pairs, with the most recently opened
     /// editor on top.
     /// </summary>
     public Stack<KeyValuePair<string, string>> TemplateInstanceEditors { get; } = [];

     // The placeholders that we started with prior to any template-instance-editing
     public IList<string> BasePlaceholderIds { get; } = [];

     /// <summary>
     /// Marked default!, so it stays null until a controller assigns it.
     /// </summary>
     public IThemeManager ThemeManager { get; set; } = default!;

     public bool UsingQueryDesignPanel { get; set; }
}


/// <summary>
/// A web request that asks that the provided QueryPartIds be
/// removed from the specified placeholder and saved as a new
/// resource.  If a template instance, the parameters will be
/// converted to template fields.
/// </summary>
[AllowLegacyDeserialization]
public class ExtractToResourceCommand {
     /// <summary>
     /// The destination resource type
     /// </summary>
     public ExtractionResourceType ResourceType { get; set; }

     /// <summary>
     /// Marked null!, so it must be filled in, for example by deserialization, before
     /// ExtractResource enumerates it.
     /// </summary>
     public IEnumerable<Guid> QueryPartIds { get; set; } = null!;

     /// <summary>
     /// The placeholder from which the query parts are to be extracted
     /// </summary>
     public string PlaceholderHelperStatePocketKey { get; set; } = null!;
}
