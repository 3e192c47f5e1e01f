/*
 * Runs a modal popup that edits a status icon set, in which each icon stands for values up to its
 * MaximumValue and the last icon covers everything above. On first load the icon set passed in
 * through Prepare is cloned into the state pocket, and all later edits go to that instance. On
 * each request Page_LoadComplete rebuilds EditorTable with one row per icon: an image drop target,
 * a threshold box (the last icon shows infinity instead) and a delete link, followed by an extra
 * drop row for appending an icon. Dropped images go through DropHandler, delete links through
 * RaisePostBackEvent, and OK closes with the edited set only when every threshold parsed.
 * DropTargets maps each rendered panel's client ID to an icon index, and OnInit re-registers those
 * IDs so drops on the previous render reach this control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class PopupStatusIconEditor : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys, IDropTarget, IPostBackEventHandler, INeedStatePocketCleanup
    {
        /// <summary>
        /// Set by Prepare and read only on the first load in OnInit, so Prepare must run before the
        /// first OnInit.
        /// </summary>
        private StatusIconEditorDisplayArgs DisplayArgs { get; set; }

        private IResourceVisibilityFilters _resourceVisibilityFilters;
        private ResourceTreeHelper _resourceTreeHelper;
        private IResourceBlobUrlResolver _resourceBlobUrlResolver;
        private IResourceContentUrlHelper _resourceContentUrlHelper;
        private TreeViewChildLimit _treeViewChildLimit;

        public PopupStatusIconEditor()
        {
            // The lambda stores the services it receives into the fields that are used later to
            // build the tree view and the image URLs.
            FakeInjection.Construct.With((IResourceVisibilityFilters resourceVisibilityFilters, ResourceTreeHelper resourceTreeHelper, IResourceBlobUrlResolver resourceBlobUrlResolver, IResourceContentUrlHelper resourceContentUrlHelper, TreeViewChildLimit treeViewChildLimit) =>
            {
                _resourceVisibilityFilters = resourceVisibilityFilters;
                _resourceTreeHelper = resourceTreeHelper;
                _resourceBlobUrlResolver = resourceBlobUrlResolver;
                _resourceContentUrlHelper = resourceContentUrlHelper;
                _treeViewChildLimit = treeViewChildLimit;
            });
        }

        #region State pocket management

        private const string IconSetKey = "IconSet";
        /// <summary>
        /// The working copy of the icon set; it is created on first load from DisplayArgs and read
        /// back from the state pocket on every later request.
        /// </summary>
        private StatusIconSet IconSet
        {
            get { return StatePocket[IconSetKey] as StatusIconSet; }
            set { StatePocket[IconSetKey] = value; }
        }

        private const string DropTargetsKey = "DropTargets";
        /// <summary>
        /// Maps a drop panel's ClientID to an icon index; an index equal to Icons.Count means the
        /// trailing "drag image here" row that appends a new icon. The dictionary is created lazily
        /// and stored at once, so entries added later stay in the pocket.
        /// </summary>
        private IDictionary<string, int> DropTargets
        {
            get
            {
                var dropTargets = StatePocket[DropTargetsKey] as Dictionary<string, int>;
                if (dropTargets == null)
                {
                    dropTargets = new Dictionary<string, int>();
                    StatePocket[DropTargetsKey] = dropTargets;
                }
                return dropTargets;
            }
        }

        private const string InvalidEntriesKey = "InvalidEntries";
        /// <summary>
        /// Maps icon Id to the raw text that failed to parse, so the box can show what was typed
        /// again with an error marker; ReadFormData clears and refills it.
        /// </summary>
        private IDictionary<Guid, string> InvalidEntries
        {
            get
            {
                var invalidEntries = StatePocket[InvalidEntriesKey] as Dictionary<Guid, string>;
                if (invalidEntries == null)
                {
                    invalidEntries = new Dictionary<Guid, string>();
                    StatePocket[InvalidEntriesKey] = invalidEntries;
                }
                return invalidEntries;
            }
        }

        private const string TreeViewPopulationStrategyIdKey = "TreeViewPopulationStrategyId";
        protected string TreeViewPopulationStrategyId
        {
            get { return StatePocket[TreeViewPopulationStrategyIdKey] as string; }
            set { StatePocket[TreeViewPopulationStrategyIdKey] = value; }
        }

        /// <summary>
        /// The first access creates a strategy that shows only ImageBlob resources and saves its
        /// ID. Later accesses look that ID up in TreeViewPopulationStrategies and throw if it is no
        /// longer registered.
        /// </summary>
        protected FilteredResourcePopulationStrategy TreeViewPopulationStrategy
        {
            get
            {
                FilteredResourcePopulationStrategy strategy;

                if (TreeViewPopulationStrategyId == null)
                {
                    strategy = new FilteredResourcePopulationStrategy(ResourceViewIndex.Static, _resourceBlobUrlResolver, _resourceVisibilityFilters, _resourceTreeHelper, _treeViewChildLimit, new[] { typeof(ImageBlob) });
                    TreeViewPopulationStrategyId = strategy.PopulationStrategyId;
                }
                else
                {
                    strategy = (FilteredResourcePopulationStrategy) TreeViewPopulationStrategies.GetPopulationStrategy(TreeViewPopulationStrategyId);
                    if (strategy == null)
                    {
                        throw new InvalidOperationException("Couldn't find tree population strategy with ID " + TreeViewPopulationStrategyId + ".");
                    }
                }

                return strategy;
            }
        }

        #endregion

        #region Overrides of ModalPopupBase

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Population strategy has to be assigned before IconExplorer is used later in the
            // request.
            IconExplorer.PopulationStrategy = TreeViewPopulationStrategy; //Must be before use of TreeView

            if (FirstTimeLoaded)
            {
                // On later postbacks IconSet and the parent key come from the state pocket, so
                // DisplayArgs is not needed again.
                IconSet = DisplayArgs.IconSet.Clone() as StatusIconSet;
                // Kept so that icons with Local references can have their image URLs built against
                // the parent's state pocket.
                StatePocket["ParentStatePocketKey"] = DisplayArgs.ParentStatePocketKey;
            }

            //Load states and data structures from state pocket
            foreach (var formerDropTarget in DropTargets)
            {
                // Drops raised against panels rendered last time are routed to DropHandler only if
                // those client IDs are registered before events fire; Page_LoadComplete then
                // registers the panels it renders with their current indexes.
                DragDropManager.RegisterDropTargetHandler(formerDropTarget.Key, this);
            }

            // LoadComplete runs after postback events such as drops, deletes and button clicks, so
            // the table reflects their changes to IconSet.
            Page.LoadComplete += Page_LoadComplete;
        }

        public void CleanUp()
        {
            // Clearing the ID makes the next TreeViewPopulationStrategy access create and register
            // a new strategy.
            TreeViewPopulationStrategyId = null;
        }

        private void Page_LoadComplete(object sender, EventArgs e)
        {
            //Add one row per image plus one open-ended row

            #region Create images and threshold boxes
            var index = 0;
            // Example with icons A, B, C: A and B each get a threshold box and a delete link, C
            // gets the infinity sign and a delete link, then an extra row follows. Drop targets
            // are A→0, B→1, C→2 and the extra row→3.
            if (IconSet != null)
            {
                foreach (var icon in IconSet.Icons)
                {
                    //Add the row
                    var row = new TableRow();
                    EditorTable.Rows.Add(row);

                    //Image
                    var imageCell = new TableCell();
                    row.Cells.Add(imageCell);
                    imageCell.Style[HtmlTextWriterStyle.PaddingRight] = "5px";
                    // The panel ID is the icon Id in 32-digit form, so each icon's panel is unique
                    // within the table.
                    var imagePanel = new Panel {ID = icon.Id.ToString("N"), CssClass = "statusIconPreview"};
                    // Local references resolve through the parent state pocket key, and all other
                    // references resolve by resource Id alone.
                    var imageUrl = icon.Icon.ReferenceType == ResourceReferenceType.Local
                        ? _resourceContentUrlHelper.GetContentUrlWithStatePocketKey(StatePocket["ParentStatePocketKey"] as string, icon.Icon.Id)
                        : _resourceContentUrlHelper.GetContentUrl(icon.Icon.Id);

                    imagePanel.Controls.Add(new Image { ImageUrl = imageUrl });
                    imageCell.Controls.Add(imagePanel);

                    //Between image and threshold
                    var lessThanImageCell = new TableCell();
                    lessThanImageCell.Style[HtmlTextWriterStyle.Width] = "100%";
                    lessThanImageCell.Style[HtmlTextWriterStyle.PaddingRight] = "4px";
                    row.Cells.Add(lessThanImageCell);

                    //Register the image as drop target
                    RegisterDropTarget(index, imagePanel);

                    //Check if this is the last entry
                    if (++index == IconSet.Icons.Count)
                    {
                        //Neverending to the right
                        lessThanImageCell.Style[HtmlTextWriterStyle.TextAlign] = "center";
                        lessThanImageCell.Controls.Add(new LiteralControl { Text = "&infin;" });

                        //Delete column
                        var deleteCell = new TableCell();
                        row.Cells.Add(deleteCell);
                        // The delete link is left out when only one icon remains, which matches
                        // the check in RaisePostBackEvent.
                        if (IconSet.Icons.Count > 1)
                        {
                            deleteCell.Controls.Add(CreateDeleteLink(icon.Id));
                        }

                        //Create a new row after insert
                        lessThanImageCell = new TableCell();
                        row = new TableRow();
                        EditorTable.Rows.Add(row);
                        lessThanImageCell.ColumnSpan = 2;

                        // The append panel takes Guid.Empty as its ID so it cannot clash with any
                        // icon panel. It is registered with index == Icons.Count, which
                        // DropHandler treats as an insert.
                        imagePanel = new Panel { ID = Guid.Empty.ToString("N"), CssClass = "ui-form-label" };
                        imagePanel.Controls.Add(new LiteralControl { Text = ModalPopupText.Label_DragImageHere });

                        row.Cells.Add(lessThanImageCell);
                        lessThanImageCell.Controls.Add(imagePanel);
                        RegisterDropTarget(index, imagePanel);
                    }
                    else
                    {
                        //Threshold value output
                        var thresholdBox = new TextBox { ID = "Threshold_" + icon.Id.ToString("N"), CssClass = "ui-input-box" };
                        thresholdBox.Style[HtmlTextWriterStyle.Width] = "120px";
                        lessThanImageCell.Controls.Add(thresholdBox);
                        lessThanImageCell.Wrap = false;

                        // A value that failed to parse is shown exactly as typed, followed by an
                        // asterisk, instead of the stored MaximumValue.
                        if (InvalidEntries.ContainsKey(icon.Id))
                        {
                            thresholdBox.Text = InvalidEntries[icon.Id];
                            lessThanImageCell.Controls.Add(new Label { CssClass = "ErrorLabel ui-text", Text = "&nbsp;*" });
                        }
                        else
                        {
                            thresholdBox.Text = icon.MaximumValue.ToString(CurrentCultures.Formatting);
                        }

                        //Delete column
                        var deleteCell = new TableCell();
                        row.Cells.Add(deleteCell);
                        deleteCell.Controls.Add(CreateDeleteLink(icon.Id));
                    }
                }

                //Check for invalid entries
                if (InvalidEntries.Any())
                {
                    var row = new TableRow();
                    var cell = new TableCell { ColumnSpan = 2 };
                    row.Cells.Add(cell);
                    cell.Controls.Add(new Label { CssClass = "ErrorLabel ui-text", Text = "* " + ModalPopupText.Label_PleaseEnterNumber });
                    EditorTable.Controls.Add(row);
                }
            }
            #endregion
        }

        /// <summary>
        /// A ClientID registered again overwrites its old index, so after a delete or insert each
        /// panel points to its icon's current position.
        /// </summary>
        private void RegisterDropTarget(int index, Panel panel)
        {
            DropTargets[panel.ClientID] = index;
            DragDropManager.RegisterDropTarget(panel, this, false);
        }

        private void ReadFormData()
        {
            // Only failures from this post remain, so corrected boxes lose their error marks.
            InvalidEntries.Clear();

            foreach (var key in Request.Form.AllKeys)
            {
                var regex = new Regex(Regex.Escape(UniqueID) + @"\$Threshold_(?<Guid>[0-9a-f]{32})");
                var match = regex.Match(key);

                if (match.Success)
                {
                    var id = new Guid(match.Groups["Guid"].Value);
                    var stringValue = Request.Form[key];

                    double value;
                    // On success the icon with the matching Id gets the new MaximumValue (Single
                    // throws if no icon or several icons have that Id). On failure the raw text,
                    // for example "abc", is kept in InvalidEntries and the icon is left unchanged.
                    // The last icon has no box, so its value is never changed here.
                    if (double.TryParse(stringValue, out value))
                    {
                        //Set value
                        IconSet.Icons.Single(icon => icon.Id == id).MaximumValue = value;
                    }
                    else
                    {
                        //Mark value as unparsable
                        InvalidEntries[id] = stringValue;
                    }
                }
            }
        }

        /// <summary>
        /// The link posts back to this control with the icon Id in 32-digit form as the argument,
        /// and RaisePostBackEvent parses that argument back into a Guid.
        /// </summary>
        private HyperLink CreateDeleteLink(Guid iconId)
        {
            return new HyperLink
            {
                Text = ModalPopupText.Label_Delete,
                CssClass = "ui-text ui-link",
                NavigateUrl = Page.ClientScript.GetPostBackClientHyperlink(this, iconId.ToString("N")),
            };
        }

        #endregion

        #region Overriders

        public override void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            if (displayArgs == null)
            {
                throw new ArgumentNullException("displayArgs");
            }

            // The direct cast throws InvalidCastException for any other display-args type.
            DisplayArgs = (StatusIconEditorDisplayArgs)displayArgs;
        }

        #endregion

        #region Destination pane drop handling

        public string AcceptSelector
        {
            // CSS class selector that decides which dragged elements this drop target accepts.
            get { return "." + DragDropManagerControl.DragHelperCssClasses.Resources; }
        }

        public void DropHandler(object sender, DropEventArgs e)
        {
            // Only the first dropped resource is used. It is fetched for write on behalf of the
            // current user, and anything that is not an ImageBlob changes no icon.
            var resourceId = e.ResourceIds.First();
            var resource = SecureResourceService.Static.GetResourceForWrite(resourceId, User.CurrentUser);

            if (resource is ImageBlob)
            {
                //Set image
                var index = DropTargets[e.DropTargetClientId];

                // An index equal to Count comes from the trailing row and appends a new icon with
                // MaximumValue 0; the former last icon then gets a threshold box. Any other index
                // swaps only the image, so the icon keeps its Id and threshold.
                if (index == IconSet.Icons.Count)
                {
                    //Insert as new item in list
                    IconSet.Icons.Add(new IconValueMapping { Id = Guid.NewGuid(), MaximumValue = 0, Icon = new ResourceReference<ImageBlob>(resource.Id) });
                }
                else
                {
                    //Replace old file
                    IconSet.Icons[index].Icon = new ResourceReference<ImageBlob>(resource.Id);
                }
            }

            // Thresholds typed before the drop are read into IconSet before the popup is redrawn,
            // so they are not lost.
            ReadFormData();
            this.RequestUpdate();
        }

        #endregion

        protected void OnCancelButton_Click(object sender, EventArgs e)
        {
            InvokeClosed(new StatusIconEditorClosedEventArgs
                              {
                                  Action = ModalPopupClosedEventArgs.CommonActions.Cancel
                              });
        }

        protected void OnOkButton_Click(object sender, EventArgs e)
        {
            ReadFormData();
            // When any entry fails to parse the popup stays open, and the next table build marks
            // the bad boxes.
            if (!InvalidEntries.Any())
            {
                InvokeClosed(new StatusIconEditorClosedEventArgs
                                  {
                                      Action = StatusIconEditorClosedEventArgs.ResourceAction,
                                      IconSet = IconSet
                                  });
            }
        }

        #region IPostBackEventHandler Members

        /// <summary>
        /// The argument is the icon Id written by CreateDeleteLink. The method throws if only one
        /// icon is left or if no icon has that Id.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            //Delete icon
            if (IconSet.Icons.Count > 1)
            {
                var idToDelete = new Guid(eventArgument);
                var toDelete = IconSet.Icons.SingleOrDefault(icon => icon.Id == idToDelete);
                if(toDelete == null) throw new InvalidOperationException(string.Format("Could not find icon {0} in {1}", idToDelete, nameof(StatusIconSet)));
                IconSet.Icons.Remove(toDelete);
            }
            else
            {
                throw new InvalidOperationException("There must be at least one icon in an icon set in order to delete icons");
            }
        }

        #endregion
    }

    [Serializable]
    public class StatusIconEditorDisplayArgs : ModalPopupDisplayArgs
    {
        public StatusIconSet IconSet { get; set; }
        public string ParentStatePocketKey { get; set; }
    }

    [Serializable]
    public class StatusIconEditorClosedEventArgs : ModalPopupClosedEventArgs
    {
        /// <summary>
        /// Action value that tells the listener IconSet holds the edited set; Cancel leaves IconSet
        /// unset.
        /// </summary>
        public const string ResourceAction = "ResourceAction";

        public StatusIconSet IconSet { get; set; }
    }
}
