/*
 * Server-side host for a client-side pivot table. Its public properties forward to a
 * PivotTableController that is created lazily from ControllerStatePocketKey, so the key must be
 * set before any of them is touched. CreateChildControls adds the container div, and OnLoad gives
 * the option provider this control's client id. OnPreRender sets the client object name and CSS
 * class and, if the control will render, registers it as a script control. The descriptor it
 * supplies carries the JSON config, the ribbon event mappings and the ribbon option ids.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers;
using Pelvazo.Helpers;
using Pelvazo.Threading;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  public class PivotTableInteractive : WebControl, IScriptControl {
    /// <summary>
    /// Backing field for the lazily created controller; it is set once and not replaced.
    /// </summary>
    private PivotTableController _controller;
    protected HtmlGenericControl pivotTableContainer;

    /// <summary>
    /// Static, so it is shared by every instance in the process; it is held while the config is
    /// built.
    /// </summary>
    private static object _themeManagerLock = new object();

    // ReSharper disable PossiblyMistakenUseOfParamsMethod
    private static readonly object _ribbonItems = new {
      xAxis = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.XAxisOnly>(),
      yAxis = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.YAxisOnly>(),
      pager = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.Pager>(),
      pagerColumnsDropDown = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.PageColumns>(),
      pagerRowsDropDown = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.PageRows>(),
      freezePanes = PelvazoOptionItemBase.OptionId<GarmeFen.Portal.OptionItemTypes.View.FreezePanes>()
    };
    // ReSharper restore PossiblyMistakenUseOfParamsMethod

    public string ControllerStatePocketKey { get; set; }

    public string ContentBlockId {
      get { return Controller.ContentBlockId; }
      set { Controller.ContentBlockId = value; }
    }

    public PivotTableOptions PivotTableOptions {
      get { return Controller.RequestedPivotTableOptions; }
      set { Controller.RequestedPivotTableOptions = value; }
    }

    public bool HideDesignComponents {
      get { return Controller.HideDesignComponents; }
      set { Controller.HideDesignComponents = value; }
    }

    public PivotTableStyleComponentHelper StyleComponentHelper {
      get { return Controller.StyleComponentHelper; }
      set { Controller.StyleComponentHelper = value; }
    }

    /// <summary>
    /// A null request is replaced with the default set, and that set is stored back on the
    /// controller. For example, the first read stores and returns ExpandCollapse, Selection,
    /// Sorting, DrillDown, Paging and FreezePanes, and later reads return whatever is stored.
    /// </summary>
    public virtual PivotTableModules EnabledModules {
      get {
        if (Controller.RequestedEnabledModules == null) {
          Controller.RequestedEnabledModules = PivotTableModules.None;
          Controller.RequestedEnabledModules |= PivotTableModules.ExpandCollapse;
          Controller.RequestedEnabledModules |= PivotTableModules.Selection;
          Controller.RequestedEnabledModules |= PivotTableModules.Sorting;
          Controller.RequestedEnabledModules |= PivotTableModules.DrillDown;
          Controller.RequestedEnabledModules |= PivotTableModules.Paging;
          Controller.RequestedEnabledModules |= PivotTableModules.FreezePanes;
        }
        return Controller.RequestedEnabledModules.Value;
      }
      set { Controller.RequestedEnabledModules = value; }
    }

    /// <summary>
    /// Looked up on every access by ControllerStatePocketKey; it is not cached.
    /// </summary>
    public PivotTableViewOptionProvider OptionProvider => OptionProviderService.FromStatePocketKey<PivotTableViewOptionProvider>(ControllerStatePocketKey);

    /// <summary>
    /// Built from the key value at the moment of first access. Changing ControllerStatePocketKey
    /// afterwards does not rebuild the controller.
    /// </summary>
    public PivotTableController Controller {
      get {
        if (_controller != null)
          return _controller;
        _controller = new PivotTableController(ControllerStatePocketKey);
        return _controller;
      }
    }

    protected override void OnPreRender(EventArgs e) {
      base.OnPreRender(e);

      // The client object name matches the ClientID used when the script descriptor is created.
      Controller.PivotTableClientObjectName = ClientID;

      CssClass = "PivotTableView";

      // Registration happens only if the control will render, and it needs a ScriptManager on the
      // page.
      if (this.CheckWillBeRendered()) {
        ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
        ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
      }
    }

    protected override void CreateChildControls() {
      base.CreateChildControls();

      // The container's ClientID becomes ContainerId in the config, which tells the client where
      // to draw the table.
      pivotTableContainer = new HtmlGenericControl("div");

      pivotTableContainer.ID = "container";
      pivotTableContainer.Attributes["class"] = "pivot-table-container";
      pivotTableContainer.Style[HtmlTextWriterStyle.Cursor] = "default";
      pivotTableContainer.Style[HtmlTextWriterStyle.Position] = "absolute";
      Controls.Add(pivotTableContainer);
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      OptionProvider.OwnerClientId = ClientID;
    }

    public static IEnumerable<string> ResourceStyleSheets {
      get {
        yield return "GarmeFen.Portal.Styles.PivotTableResourceStyle.less";
      }
    }

    protected virtual PivotTableConfig PivotTableConfig {
      get {
        // The lock is taken through the extension's disposable handle and released when the using
        // block exits, after the config is returned.
        using (_themeManagerLock.Lock()) {
          var config = new PivotTableConfig {
                                              ContainerId = pivotTableContainer.ClientID,
                                              StatePocketKey = ControllerStatePocketKey,
                                              EnabledModules = EnabledModules,
                                              OkText = ControlText.Label_Ok,
                                              CancelText = ControlText.Label_Cancel,
                                              DisplayAxes = (int)Controller.ResourceInstance.PivotTableAppearance.DisplayAxes,
                                              FreezePanes = !Controller.IsInPrintDesignMode && Controller.ResourceInstance.PivotTableAppearance.FreezePanes,
                                              CurrentPage = Controller.CurrentPage,
                                            };

          return config;
        }
      }
    }

    protected virtual ScriptControlDescriptor ScriptControlDescriptor {
      get {
        // The client type is named by PivotTableView's full type name and bound to this control's
        // ClientID.
        var scriptControlDescriptor = new ExtractableScriptControlDescriptor(typeof(PivotTableView).FullName, ClientID);

        // Config and event mappings are added as pre-serialised script properties, while
        // RibbonItems is added as a plain property object.
        scriptControlDescriptor.AddScriptProperty("config", JavaScriptHelper.GetJsonString(PivotTableConfig));
        scriptControlDescriptor.AddScriptProperty(
          "RibbonEventMapping",
          LegacyWebFormsSerializer.LegacyToJson(
            OptionProvider.GetClientEventMappings(this)
          )
        );
        scriptControlDescriptor.AddProperty("RibbonItems", _ribbonItems);

        return scriptControlDescriptor;
      }
    }

    /// <summary>
    /// Yields a single descriptor, built fresh on each call.
    /// </summary>
    public IEnumerable<ScriptDescriptor> GetScriptDescriptors() {
      yield return ScriptControlDescriptor;
    }

    /// <summary>
    /// Returns no script references.
    /// </summary>
    public IEnumerable<ScriptReference> GetScriptReferences() {
      yield break;
    }
  }
}
