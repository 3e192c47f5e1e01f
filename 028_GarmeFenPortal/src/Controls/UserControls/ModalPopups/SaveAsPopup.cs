/*
 * Runs a modal "save as" popup in which the user picks a name, a description and a destination
 * folder for a copy of a resource. Prepare stores the SaveAsDisplayArgs; OnInit attaches the
 * tree's population strategy and, on first load, fills the boxes from the target resource and its
 * parent. Clicking a tree node either makes that node the destination or copies its name and
 * description and makes its parent the destination. OK validates the name and then the save-as; on
 * success, or on a confirmed overwrite, the popup closes with SaveResourceEventArgs. The
 * destination id, destination path and strategy id are kept in StatePocket across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews;
using GarmeFen.Portal.Controls.TreeViews.ResourceExplorers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using Pelvazo.DependencyInjection;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
  /// <summary>
  /// As an IScriptControl, it is registered with the page's ScriptManager in
  /// OnPreRenderWhenRendering, and ScriptManager then calls GetScriptReferences and
  /// GetScriptDescriptors; CleanUp meets INeedStatePocketCleanup.
  /// </summary>
  public class SaveAsPopup
    : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl, INeedStatePocketCleanup
  {
    /// <summary>
    /// Nested yes/no box that is built in CreateChildControls and shown only when validation
    /// returns Overwrite; its Closed handler finishes the save on Yes.
    /// </summary>
    private ModalPopupContainer _confirmReplacePopup;
    private IResourceNameValidator _resourceNameValidator;
    private IResourceSaveAsValidator _resourceSaveAsValidator;
    private IOrganizationScopedProfile _profile;
    private IResourceTypeInfoManager _resourceTypeInfoManager;
    private IResourceVisibilityFilters _resourceVisibilityFilters;
    private ResourceTreeHelper _resourceTreeHelper;
    private IResourceBlobUrlResolver _resourceBlobUrlResolver;
    private TreeViewChildLimit _treeViewChildLimit;

    /// <summary>
    /// StatePocket key that holds the id of the registered tree population strategy between
    /// requests.
    /// </summary>
    private const string TreeViewPopulationStrategyIdKey = "SaveAsPopup_TreeViewPopulationStrategyId";

    protected ResourceTreeView SaveAsExplorerTree;
    protected PelvazoUpdatePanel upTextBoxes;
    protected Label NameLabel;
    protected Label NameRequiredLabel;
    protected TextBox txtName;
    protected Label DescriptionLabel;
    protected TextBox txtDescription;
    protected Label DestinationLabel;
    protected TextBox txtDestination;
    protected Button Ok;
    protected Button Cancel;

    public SaveAsPopup()
    {
      // Copies each service handed to the callback into its field; these fields are assigned
      // nowhere else.
      FakeInjection.Construct.With((IResourceNameValidator resourceNameValidator, IOrganizationScopedProfile profile, IResourceTypeInfoManager resourceTypeInfoManager, IResourceSaveAsValidator resourceSaveAsValidator, IResourceVisibilityFilters resourceVisibilityFilters, ResourceTreeHelper resourceTreeHelper, IResourceBlobUrlResolver resourceBlobUrlResolver, TreeViewChildLimit treeViewChildLimit) =>
      {
         _resourceNameValidator = resourceNameValidator;
         _profile = profile;
         _resourceTypeInfoManager = resourceTypeInfoManager;
         _resourceSaveAsValidator = resourceSaveAsValidator;
         _resourceVisibilityFilters = resourceVisibilityFilters;
         _resourceTreeHelper = resourceTreeHelper;
         _resourceBlobUrlResolver = resourceBlobUrlResolver;
         _treeViewChildLimit = treeViewChildLimit;
       });
    }

    /// <summary>
    /// Unlike the destination values, this isn't kept in StatePocket, so every member that reads it
    /// depends on Prepare having set it.
    /// </summary>
    private SaveAsDisplayArgs DisplayArgs { get; set; }

    private Guid TargetResourceId { get { return DisplayArgs.TargetResource.Id; } }

    private Guid DestinationFolderId
    {
      // The cast to Guid? turns a missing entry into null, so a never-set id reads as Guid.Empty.
      get { return (Guid?) StatePocket["DestinationFolderId"] ?? Guid.Empty; }
      set { StatePocket["DestinationFolderId"] = value; }
    }

    private string DestinationFolderPath
    {
      // Kept apart from the id so the DestinationNoLongerExists message can still name the folder
      // after the resource is gone.
      get { return (string) StatePocket["DestinationFolder"] ?? string.Empty; }
      set { StatePocket["DestinationFolder"] = value; }
    }

    protected override bool RenderTag
    {
      get { return true; }
    }

    protected override void CreateChildControls()
    {
      base.CreateChildControls();

      Ok.Click += CustomOkButton_Click;
      Cancel.Click += CancelButton_Click;

      NameRequiredLabel.Text = "* " + ModalPopupText.Label_NameRequired + " *";

      // Added to Controls here so the nested box exists on each request and its Closed event can
      // be raised on postback.
      _confirmReplacePopup = new ModalPopupContainer { ControlType = typeof(SimpleMessageBox), ID = "ConfirmDeletPopup" };
      _confirmReplacePopup.Closed += ConfirmReplacePopup_Closed;
      Controls.Add(_confirmReplacePopup);

      SaveAsExplorerTree.NodeClick += ExplorerTree_ResourceSelected;
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);

      // The first read builds the strategy from DisplayArgs, so Prepare must run before OnInit.
      SaveAsExplorerTree.PopulationStrategy = TreeViewPopulationStrategy;

      // Makes sure CreateChildControls has wired the handlers and the nested box before
      // InitializeFirstDisplay writes to the text boxes.
      EnsureChildControls();

      if(FirstTimeLoaded)
      {
        InitializeFirstDisplay();
      }
    }

    public void CleanUp()
    {
      // With the id cleared, the next read of TreeViewPopulationStrategy builds and registers a
      // fresh strategy.
      TreeViewPopulationStrategyId = null;
    }

    protected override void OnPreRenderWhenRendering(EventArgs e)
    {
      base.OnPreRenderWhenRendering(e);
      ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
      ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
    }

    protected string TreeViewPopulationStrategyId
    {
      get { return StatePocket[TreeViewPopulationStrategyIdKey] as string; }
      set { StatePocket[TreeViewPopulationStrategyIdKey] = value; }
    }

    /// <summary>
    /// The first read builds a strategy and stores its id; later reads look that id up in
    /// TreeViewPopulationStrategies and throw if it is no longer found.
    /// </summary>
    protected SaveResourcePopulationStrategy TreeViewPopulationStrategy
    {
      get
      {
        SaveResourcePopulationStrategy treePopulationStrategy;
        if (TreeViewPopulationStrategyId == null)
        {
          var targetResourceParent = SafeGetParent(DisplayArgs.TargetResource);
          // The id array holds the ancestry ids of the target's parent followed by the parent's
          // own id, e.g. ancestors A and B with parent F give [A, B, F].
          treePopulationStrategy = new SaveResourcePopulationStrategy(targetResourceParent.AncestryProperties.Select(p => p.Id).Append(targetResourceParent.Id).ToArray(), DisplayArgs.TargetResource.Properties, ResourceViewIndex.Static, _resourceBlobUrlResolver, _resourceVisibilityFilters, _resourceTreeHelper, _treeViewChildLimit);
          TreeViewPopulationStrategyId = treePopulationStrategy.PopulationStrategyId;
        }
        else
        {
          treePopulationStrategy = (SaveResourcePopulationStrategy)TreeViewPopulationStrategies.GetPopulationStrategy(TreeViewPopulationStrategyId);

          if (treePopulationStrategy == null)
          {
            throw new InvalidOperationException("Couldn't find tree population strategy with ID " + TreeViewPopulationStrategyId + ".");
          }
        }

        return treePopulationStrategy;
      }
    }

    private void ExplorerTree_ResourceSelected(object sender, TreeViewEventArgs e)
    {
      //Check if it's a placeholder node. If so, it's a request to save as a child. If it's
      //not a placeholder resource, attempt to decide whether the selected node is a child
      //of the current resource, or vice-versa.
      var isPlaceholder = SaveAsPlaceholderTreeNode.IsPlaceholderNode(e.NodeId);
      // A placeholder id is reduced to the id of the resource node it belongs to; a node id that
      // isn't a GUID is ignored without any message.
      if (!Guid.TryParse(isPlaceholder ? SaveAsPlaceholderTreeNode.ResourceNodeId(e.NodeId) : e.NodeId, out var id))
      {
        return;
      }

      // Re-reads the resource with write access for the current user; null means it is gone or not
      // writable, and the selection is dropped.
      var destinationResource = SecureResourceService.Static.GetResourceForWrite(id, User.CurrentUser);
      if (destinationResource == null)
      {
        ShowSimpleMessage(ModalPopupText.Title_DestinationNoLongerExists,
            ModalPopupText.MessageBoxText_SelectedDestinationNoLongerExists);
        return;
      }

      // Placeholder nodes, and nodes whose type can hold the target, become the folder to save
      // into.
      if (isPlaceholder || ShouldSaveAsChild(destinationResource))
      {
        DestinationFolderId = destinationResource.Id;
        txtDestination.Text = destinationResource.Properties.FolderPathWithName;
        DestinationFolderPath = destinationResource.Properties.FolderPathWithName;
      }
      else
      {
        // Otherwise the node is treated as an item to save over: its name and description are
        // copied and its parent becomes the destination.
        txtName.Text = destinationResource.Name.Value;
        txtDescription.Text = destinationResource.Description.Value;
        DestinationFolderId = destinationResource.ParentId;
        txtDestination.Text = destinationResource.FolderPath;
        DestinationFolderPath = destinationResource.FolderPath;
      }

      txtDestination.RequestUpdate();
    }

    /// <summary>
    /// Returns false at once when the types are equal; only then does it ask the type info whether
    /// the destination type can be a parent of the target type.
    /// </summary>
    private bool ShouldSaveAsChild(Resource destinationResource)
    {
      var destinationType = destinationResource.GetType();
      var targetType = DisplayArgs.TargetResource.GetType();
      return destinationType != targetType && _resourceTypeInfoManager.GetTypeInfo(destinationType).CanBeParentOf(targetType);
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      // Hides the required marker so a reopened popup doesn't show a stale warning.
      NameRequiredLabel.Visible = false;
      InvokeClosed(ModalPopupClosedEventArgs.Empty);
    }

    private void CustomOkButton_Click(object sender, EventArgs e)
    {
      // Only shows or hides the marker; the name validator below still decides whether the save
      // goes ahead.
      NameRequiredLabel.Visible = txtName.Text.IsNullOrEmpty();

      var validateStatus = _resourceNameValidator.ValidateResourceName(txtName.Text);
      if (validateStatus == NameValidateStatus.Success)
      {
        AttemptSave();
        return;
      }

      // Any status other than Success is reported through the helper, and the popup stays open.
      InvalidResourceNameHelper.NotifyInvalidResourceName(this, validateStatus);
    }

    /// <summary>
    /// Loads the stored destination and maps each save-as status to an action: Success closes at
    /// once, Overwrite asks first, and each other listed status shows a message while the popup
    /// stays open.
    /// </summary>
    private void AttemptSave()
    {
      var destinationResource = SecureResourceService.Static.GetResourceForWrite(DestinationFolderId, User.CurrentUser);
      var validateResult = _resourceSaveAsValidator.ValidateSaveAs(DisplayArgs.TargetResource, destinationResource, txtName.Text);

      switch (validateResult.Status)
      {
        case ValidateSaveStatus.Success:
          CloseWithSaveAction();
          break;
        case ValidateSaveStatus.NoAccess:
          // Fills the message with the current user's name and the destination's name.
          var denyMessage = ModalPopupText.MessageBoxText_UserDoesNotHavePermission.FormatWith(User.CurrentUser.Name, destinationResource.Name.Value);
          ShowSimpleMessage(ModalPopupText.MessageBoxTitle_PermissionDenied, denyMessage);
          break;
        case ValidateSaveStatus.CannotOverwrite:
          ShowSimpleMessage(ModalPopupText.MessageBoxTitle_ResourceExists,
              ModalPopupText.MessageBoxText_CannotReplaceResource);
          break;
        case ValidateSaveStatus.Overwrite:
          ShowConfirmReplacePopup();
          break;
        case ValidateSaveStatus.SystemContent:
          ShowSimpleMessage(ModalPopupText.MessageTitle_CannotOverwriteSystemContent,
              ModalPopupText.MessageText_CannotOverwriteSystemContent);
          break;
        case ValidateSaveStatus.ReadOnlyContent:
          ShowSimpleMessage(ModalPopupText.MessageTitle_CannotOverwriteReadOnlyContent,
              ModalPopupText.MessageText_CannotOverwriteReadOnlyContent);
          break;
        case ValidateSaveStatus.InvalidDestination:
          ShowSimpleMessage(ModalPopupText.Title_InvalidDestination, validateResult.Message);
          break;
        case ValidateSaveStatus.DestinationNoLongerExists:
          ShowSimpleMessage(ModalPopupText.Title_DestinationNoLongerExists,
              ModalPopupText.MessageBoxText_DestinationNoLongerExists.FormatWith(DestinationFolderPath));
          break;
      }
    }

    private void ShowConfirmReplacePopup()
    {
      _confirmReplacePopup.Show(new SimpleMessageBoxDisplayArgs
      {
        Title = ModalPopupText.MessageTitle_ConfirmReplace,
        Message = ModalPopupText.MessageText_ConfirmReplace,
        PredefinedOptions = SimpleMessageBoxOptions.Yes | SimpleMessageBoxOptions.No
      });
    }

    /// <summary>
    /// Only a SimpleMessageBoxClosedEventArgs with Yes completes the save; No leaves the popup open
    /// so another name or folder can be chosen.
    /// </summary>
    private void ConfirmReplacePopup_Closed(object sender, ModalPopupClosedEventArgs e)
    {
      var simpleMessageBoxClosedEventArgs = e as SimpleMessageBoxClosedEventArgs;
      if (simpleMessageBoxClosedEventArgs != null &&
          simpleMessageBoxClosedEventArgs.PredefinedAction == SimpleMessageBoxOptions.Yes)
      {
        CloseWithSaveAction();
      }
    }

    /// <summary>
    /// The popup doesn't save anything itself; it passes name, description, destination and target
    /// id to whoever handles Closed.
    /// </summary>
    private void CloseWithSaveAction()
    {
      var saveArgs = new SaveResourceEventArgs
      {
        Action = SaveResourceEventArgs.SaveAction,
        Name = txtName.Text,
        Description = txtDescription.Text,
        DestinationFolderId = DestinationFolderId,
        ResourceId = TargetResourceId
      };
      InvokeClosed(saveArgs);
    }

    public override void Prepare(ModalPopupDisplayArgs displayArgs)
    {
      if (displayArgs == null)
      {
        // A null argument is rejected; an argument of another type fails at the cast below.
        throw new ArgumentNullException("displayArgs");
      }

      DisplayArgs = (SaveAsDisplayArgs)displayArgs;
    }

    private void InitializeFirstDisplay()
    {
      // The destination defaults to the target's parent, or to the personal folder when there is
      // none.
      DestinationFolderId = SafeGetParent(DisplayArgs.TargetResource).Id;

      txtName.Text = DisplayArgs.TargetResource.Name.Value;
      ScriptManager.GetCurrent(Page).AjaxSetFocus(txtName);
      // Selects the whole name when focus enters the box, so typing replaces it.
      txtName.Attributes.Add("onfocusin", "select();");

      // The destination can't be typed; it changes only through tree selection.
      txtDestination.Enabled = false;

      txtDescription.Text = DisplayArgs.TargetResource.Description.Value;

      var resourceParentFolder = SafeGetParent(DisplayArgs.TargetResource);
      txtDestination.Text = resourceParentFolder?.Properties.FolderPathWithName ?? string.Empty;
    }

    private Resource SafeGetParent(Resource targetResource)
    {
      // Falls back to the profile's personal folder when the parent is missing or not persisted,
      // so callers always get a folder.
      return targetResource.Parent == null || !targetResource.Parent.IsPersisted ? _profile.PersonalFolder : targetResource.Parent;
    }

    private void ShowSimpleMessage(string title, string message)
    {
      EventManager.Current.ShowSimpleMessageBox(this, title, message);
    }

    public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
    {
      var descriptor = new EscapedScriptControlDescriptor("GarmeFen.Portal.Controls.UserControls.ModalPopups.SaveAsPopup", ClientID);
      // Passes the tree's script variable name and the current destination id to the client
      // component registered under this type name.
      descriptor.AddProperty("TreeViewId", SaveAsExplorerTree.JavaScriptVariableName);
      descriptor.AddProperty("DestinationFolderId", DestinationFolderId.ToString());
      yield return descriptor;
    }

    public IEnumerable<ScriptReference> GetScriptReferences()
    {
      // The control asks for no script references of its own.
      yield break;
    }
  }

  [Serializable]
  public class SaveAsDisplayArgs : ModalPopupDisplayArgs
  {
    public Resource TargetResource { get; set; }
  }

  [Serializable]
  public class SaveResourceEventArgs : ModalPopupClosedEventArgs
  {
    /// <summary>
    /// Value placed in Action so handlers of Closed can tell a save from other ways of closing.
    /// </summary>
    public const string SaveAction = "SaveResource";

    public string Name { get; set; }
    public string Description { get; set; }

    public Guid ResourceId { get; set; }

    /// <summary>
    /// ID of the destination folder.
    /// </summary>
    public Guid DestinationFolderId { get; set; }
  }
}
