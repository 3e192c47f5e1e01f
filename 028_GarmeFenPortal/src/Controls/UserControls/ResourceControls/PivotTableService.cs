/*
 * Exposes the pivot table's server operations as script-callable web methods. Each method rebuilds
 * a PivotTableController from the state pocket key and delegates to it, or to the
 * PivotTableViewOptionProvider found by the same key. Most handlers follow one order: optionally
 * cancel running queries through BannerService, parse any JSON payload, take a session read or
 * write lock, then act on the controller inside the lock. Rendering, context menu, tooltip and
 * stylesheet requests take the read lock, while sorting, paging, formatting and other edits take
 * the write lock. Header-driven actions share the PerformHeaderAction helpers, and the
 * cell-formatting handlers share a private SetCellFormatting that picks the controller method
 * through a selector.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.Script.Services;
using GarmeFen.Presentation;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Olap.QueryTracking;
using GarmeFen.Resources.Query;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

/// <summary>
/// GenerateScriptType makes DisplayAxis available to client script so SetDisplayAxes can receive
/// it, and ScriptService lets these web methods be called from script.
/// </summary>
[GenerateScriptType(typeof(DisplayAxis))]
[System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
[System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class PivotTableService : System.Web.Services.WebService
{
    #region RenderPivotTable Method

    /// <summary>
    /// Renders the pivot table HTML, first updating the snapshot when forceQuery is set, and turns
    /// three known exception types into web-service exceptions for the client.
    /// </summary>
    [System.Web.Services.WebMethod]
    public string RenderPivotTable(string statePocketKey, bool forceQuery, int? queryBatchId)
    {
        // Cancellation by batch id runs before any lock is requested; queryBatchId may be null,
        // and the same value is then scoped to this request by SetBatchIdForRequest.
        BannerService.CancelQueriesBefore(queryBatchId);
        using (WebServiceHelper.AcquireSessionReadLock())
        using (QueryBatchIdHelper.SetBatchIdForRequest(queryBatchId))
        {
            var controller = new PivotTableController(statePocketKey);

            try
            {
                // A SynchronizationLockException raised in this block, such as from
                // CreateTimedLock, is rethrown as OperationTimedOutException; the timed lock is
                // disposed before the batch scope and the session read lock.
                using (controller.CreateTimedLock())
                {
                    // When forceQuery is false, no snapshot update runs and rendering goes ahead
                    // at once; a new CellSetEvaluatorFactory is built for each forced call.
                    if (forceQuery)
                    {
                        controller.UpdateSnapshot(new CellSetEvaluatorFactory());
                    }

                    return controller.RenderPivotTableAndRecordAnyErrors();
                }
            }
            catch (SynchronizationLockException e)
            {
                throw new OperationTimedOutException(e);
            }
            catch (FilterByCalculationException e)
            {
                throw new FilterByCalculationWebServiceException(e);
            }
            catch (UnmappedQueryPartInReviewableResourceException e)
            {
                throw new UnmappedQueryPartWebServiceException(e);
            }
        }
    }
    #endregion

    #region GetContextMenuItems Method

    /// <summary>
    /// The client's current selections are pushed into the controller before the menu items are
    /// requested, so the items are computed after those selections are applied.
    /// </summary>
    [System.Web.Services.WebMethod]
    public IList<PelvazoOptionItemBase> GetContextMenuItems(string statePocketKey, ClientSelections selections)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.UpdateContextSelections(selections);
            return controller.GetContextMenuItems();
        }
    }
    #endregion

    #region ItemAction Method

    /// <summary>
    /// Running queries are cancelled only when the client asks for it, unlike HeaderAction, which
    /// cancels every time; the item JSON reaches the option provider's event handler unparsed,
    /// under the write lock.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void ItemAction(string statePocketKey, string itemJson, bool cancelRunningQueries)
    {
        if (cancelRunningQueries)
        {
            BannerService.CancelCurrentQueries();
        }
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            OptionProviderService.FromStatePocketKey<PivotTableViewOptionProvider>(statePocketKey)
                .HandleControllerEvent(itemJson);
        }
    }
    #endregion

    #region HeaderAction Method

    [System.Web.Services.WebMethod]
    public void HeaderAction(string statePocketKey, string itemJson)
    {
        // Always cancel on the server. This ensures that the action works while queries are running.
        BannerService.CancelCurrentQueries();

        // Same dispatch as ItemAction: the option provider resolved from the state pocket key
        // handles the raw item JSON while the write lock is held.
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            OptionProviderService.FromStatePocketKey<PivotTableViewOptionProvider>(statePocketKey)
                .HandleControllerEvent(itemJson);
        }
    }
    #endregion

    #region ExpandMember Method

    /// <summary>
    /// Expand and collapse go through the Action overload of PerformHeaderAction, so no result is
    /// returned to the client.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void ExpandMember(string statePocketKey, string headerJson)
    {
        PerformHeaderAction(statePocketKey, headerJson,
            (controller, header) => controller.ExpandMember(header));
    }
    #endregion

    #region CollapseMember Method

    [System.Web.Services.WebMethod]
    public void CollapseMember(string statePocketKey, string headerJson)
    {
        PerformHeaderAction(statePocketKey, headerJson,
            (controller, header) => controller.CollapseMember(header));
    }
    #endregion

    #region InsertMemberChildren Method

    /// <summary>
    /// Insert and remove go through the Func overload and return the controller's ActionCollection
    /// to the caller.
    /// </summary>
    [System.Web.Services.WebMethod]
    public ActionCollection InsertMemberChildren(string statePocketKey, string headerJson)
    {
        return PerformHeaderAction(statePocketKey, headerJson,
            (controller, header) => controller.InsertMemberChildren(header));
    }
    #endregion

    #region RemoveMemberChildren Method

    [System.Web.Services.WebMethod]
    public ActionCollection RemoveMemberChildren(string statePocketKey, string headerJson)
    {
        return PerformHeaderAction(statePocketKey, headerJson,
            (controller, header) => controller.RemoveMemberChildren(header));
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Adapts a void header action to the Func overload by returning null, so both kinds share one
    /// cancel, parse and lock sequence.
    /// </summary>
    private static void PerformHeaderAction(string statePocketKey, string headerJson,
        Action<PivotTableController, ClientHeader> action)
    {
        PerformHeaderAction(statePocketKey, headerJson, (c, h) =>
        {
            action(c, h);
            return null;
        });
    }

    /// <summary>
    /// Cancels current queries, parses the header JSON before the write lock is requested so
    /// parsing does not run while the lock is held, then runs the action on a fresh controller
    /// inside the lock and returns its result.
    /// </summary>
    private static ActionCollection PerformHeaderAction(string statePocketKey, string headerJson,
        Func<PivotTableController, ClientHeader, ActionCollection> action)
    {
        BannerService.CancelCurrentQueries();

        var clientHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(headerJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return action(controller, clientHeader);
        }
    }
    #endregion

    #region SetFreezePanes Method

    /// <summary>
    /// Unlike most setters here, this writes the appearance property directly instead of calling a
    /// controller method.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void SetFreezePanes(string statePocketKey, bool doFreezePanes)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.ResourceInstance.PivotTableAppearance.FreezePanes = doFreezePanes;
        }
    }
    #endregion

    #region UpdatePager Method

    /// <summary>
    /// Does not cancel queries, unlike the four paging moves below; it runs under the write lock
    /// and returns the controller's PagerResponse.
    /// </summary>
    [System.Web.Services.WebMethod]
    public PagerResponse UpdatePager(string statePocketKey)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            var response = controller.GetPagerResponse();
            return response;
        }
    }

    /// <summary>
    /// PreviousPage, NextPage, PageUp and PageDown share one pattern: cancel current queries, take
    /// the write lock, then move the controller's page.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void PreviousPage(string statePocketKey)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.PreviousPage();
        }
    }

    [System.Web.Services.WebMethod]
    public void NextPage(string statePocketKey)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.NextPage();
        }
    }

    [System.Web.Services.WebMethod]
    public void PageUp(string statePocketKey)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.PageUp();
        }
    }

    [System.Web.Services.WebMethod]
    public void PageDown(string statePocketKey)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.PageDown();
        }
    }
    #endregion

    #region GetMemberPropertiesPopupContent Method

    [System.Web.Services.WebMethod]
    public string GetMemberPropertiesPopupContent(string statePocketKey)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new PivotTableController(statePocketKey);

            // Stays null unless ApplyToContextHeaderNode invokes the callback, in which case the
            // method returns null instead of HTML.
            MemberPropertiesPopupContent membersProperties = null;

            // The popup content is built from the context header node's member together with the
            // controller's resource instance.
            controller.ApplyToContextHeaderNode(header => membersProperties = new MemberPropertiesPopupContent(controller.ResourceInstance, header.NodeMember));

            /* Extracting the content here instead of from the Page has to do with how we want to edit the values in 3 groups for run and design, but viewing should still be one view. 
             * This is unavoidable with web controls. I looked into it pretty in depth and tried a few things but the main problem is we're outputting the same control's HTML 3 times, we need 3 individual controls. 
             * The other option is to make the page render each control conditionally, rather than make the controls conditionally render their content, for unknown reasons this causes the page to render quite strangely all over the place, 
             * It seems .Visible = false modifies the html? Very odd. */

            return membersProperties == null ? null : membersProperties.ExtractControlContent().Html;
        }
    }

    /// <summary>
    /// Cancels queries first, then passes the member's unique name and the property names to the
    /// controller as received.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void SetMemberProperties(string statePocketKey, string memberUniqueName, IEnumerable<string> properties)
    {
        BannerService.CancelCurrentQueries();

        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.SetMemberProperties(memberUniqueName, properties);
        }
    }
    #endregion

    #region SetCellFormatting Method

    [System.Web.Services.WebMethod]
    public SelectionFormatting SetCellFormatting(
          string statePocketKey
        , ClientSelections clientSelections
        , string optionItemJson)
    {
        // c => c.FormatSelections converts the method group to an Action delegate bound to
        // whichever controller the private helper creates; the next handler selects
        // SetCellBorderStyle the same way.
        return SetCellFormatting(
              statePocketKey
            , clientSelections
            , optionItemJson
            , c => c.FormatSelections);
    }
    #endregion

    #region SetCellBorderStyle Method

    [System.Web.Services.WebMethod]
    public SelectionFormatting SetCellBorderStyle(
          string statePocketKey
        , ClientSelections selections
        , string optionItemJson)
    {
        return SetCellFormatting(
            statePocketKey
          , selections
          , optionItemJson
          , c => c.SetCellBorderStyle);
    }

    #endregion

    #region SetCellFormatting Method (private)

    /// <summary>
    /// Builds the controller under the write lock, deserializes the option item, and lets the
    /// controller apply the method chosen by controllerMethod to the client selections, returning
    /// the resulting SelectionFormatting. The selector is needed because the controller is created
    /// inside this helper.
    /// </summary>
    private static SelectionFormatting SetCellFormatting(
          string statePocketKey
        , ClientSelections clientSelections
        , string optionItemJson
        , Func<PivotTableController, Action<IDataSelections, PelvazoOptionItemBase>> controllerMethod)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            // Unlike the header handlers, parsing here happens inside the write lock.
            var control = LegacyWebFormsSerializer.LegacyParseJson<PelvazoOptionItemBase>(optionItemJson);
            return controller.FormatSelections(clientSelections, control, controllerMethod);
        }
    }
    #endregion

    #region SetOtherFormatting Method

    [System.Web.Services.WebMethod]
    public SelectionFormatting SetOtherFormatting(
          string statePocketKey
        , ClientSelections selections
        , string optionItemJson)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            // The option provider handles the formatting event with the selections attached as
            // CellFormattingEventArgs, while the controller created above is used only to read the
            // formatting back.
            OptionProviderService.FromStatePocketKey<PivotTableViewOptionProvider>(statePocketKey).HandleControllerEvent(
                optionItemJson, 
                new CellFormattingEventArgs { ClientSelections = selections });
            // Read after the event handler returns, so the response is built once the handler has
            // finished.
            return controller.GetFormatting(selections);
        }
    }
    #endregion

    #region SetThemeComponent Method

    /// <summary>
    /// Stores the theme component value, then returns
    /// PivotTableController.ResourceStylesheetRegisterScript, a static member, instead of a value
    /// taken from this controller.
    /// </summary>
    [System.Web.Services.WebMethod]
    public string SetThemeComponent(string statePocketKey, string themeComponentKey, string themeComponentValue)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.SetThemeComponentValue(themeComponentKey, themeComponentValue);
            return PivotTableController.ResourceStylesheetRegisterScript;
        }
    }
    #endregion

    #region SetTableBorderStyle Method

    /// <summary>
    /// Border style and width both take the new value as a string and return the controller's
    /// formatting for the given selections.
    /// </summary>
    [System.Web.Services.WebMethod]
    public SelectionFormatting SetTableBorderStyle(string statePocketKey, ClientSelections selections, string themeComponentValue)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return controller.SetTableBorderStyle(selections, themeComponentValue);
        }
    }
    #endregion

    #region SetTableBorderWidth Method

    [System.Web.Services.WebMethod]
    public SelectionFormatting SetTableBorderWidth(string statePocketKey, ClientSelections selections, string themeComponentValue)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return controller.SetTableBorderWidth(selections, themeComponentValue);
        }
    }
    #endregion

    #region UpdateSelections Method

    /// <summary>
    /// Stores the new selections, then returns their formatting, so the client receives formatting
    /// for what it has just selected.
    /// </summary>
    [System.Web.Services.WebMethod]
    public SelectionFormatting UpdateSelections(string statePocketKey, ClientSelections clientSelections)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.UpdateSelections(clientSelections);
            return controller.GetFormatting(clientSelections);
        }
    }
    #endregion

    #region ResizeHeader Method

    /// <summary>
    /// Resizes the header named by headerHash, passing widthResize and newSize through unchanged,
    /// then returns the stylesheet rendered after the change.
    /// </summary>
    [System.Web.Services.WebMethod]
    public string ResizeHeader(string statePocketKey, string headerHash, ClientSelections selections, bool widthResize, int newSize)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.ResizeHeader(headerHash, selections, widthResize, newSize);
            return controller.RenderCurrentStyleSheet();
        }
    }
    #endregion

    #region GetStyleSheet Method

    /// <summary>
    /// Renders the same stylesheet that ResizeHeader returns, but under the read lock and with no
    /// change applied.
    /// </summary>
    [System.Web.Services.WebMethod]
    public string GetStyleSheet(string statePocketKey)
    {
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return controller.RenderCurrentStyleSheet();
        }
    }
    #endregion

    #region Sort Method

    /// <summary>
    /// direction and appendSort go straight to the controller; the header is parsed after queries
    /// are cancelled and before the write lock.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void Sort(string statePocketKey, string headerJson, SortOrder direction, bool appendSort)
    {
        BannerService.CancelCurrentQueries();

        var clientHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(headerJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.Sort(clientHeader, direction, appendSort);
        }
    }
    #endregion

    #region Annotate Method

    /// <summary>
    /// Does not cancel running queries, unlike Sort; the cell JSON is parsed into a ClientCell
    /// before the write lock.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void Annotate(string statePocketKey, string cellJson, string annotation)
    {
        var clientCell = LegacyWebFormsSerializer.LegacyParseJson<ClientCell>(cellJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.Annotate(clientCell, annotation);
        }
    }
    #endregion

    #region RenameHeader Method

    /// <summary>
    /// Like Annotate, no queries are cancelled; newName is passed to the controller as given.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void RenameHeader(string statePocketKey, string headerJson, string newName)
    {
        var clientHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(headerJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.Rename(clientHeader, newName);
        }
    }
    #endregion

    #region SetDesignControlVisibility Method

    /// <summary>
    /// The client sends whether controls are shown, while the controller stores the opposite; e.g.
    /// showDesignControls true sets HideDesignComponents to false.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void SetDesignControlVisibility(string statePocketKey, bool showDesignControls)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.HideDesignComponents = !showDesignControls;
        }
    }
    #endregion

    #region ReorderMember Method
    /// <summary>
    /// Both the drag and drop headers are parsed before the write lock, and onRight is forwarded
    /// unchanged.
    /// </summary>
    [System.Web.Services.WebMethod]
    public void ReorderMember(string statePocketKey, string dragHeaderJson, string dropHeaderJson, bool onRight)
    {
        BannerService.CancelCurrentQueries();
        var dragHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(dragHeaderJson);
        var dropHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(dropHeaderJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            controller.ReorderMember(dragHeader, dropHeader, onRight);
        }
    }
    #endregion

    #region GetHeaderToolTip Method

    /// <summary>
    /// The header JSON is parsed before the read lock is taken for the tooltip lookup.
    /// </summary>
    [System.Web.Services.WebMethod]
    public string GetHeaderToolTip(string statePocketKey, string headerJson)
    {
        var clientHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(headerJson);
        using (WebServiceHelper.AcquireSessionReadLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return controller.GetHeaderToolTip(clientHeader);
        }
    }
    #endregion

    #region SetDisplayAxes Method

    [System.Web.Services.WebMethod]
    public void SetDisplayAxes(string statePocketKey, DisplayAxis displayAxes)
    {
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            // The nested member initializer assigns DisplayAxes on the existing
            // PivotTableAppearance of the existing ResourceInstance; it creates neither object.
            var controller = new PivotTableController(statePocketKey)
            {
                ResourceInstance = { PivotTableAppearance = { DisplayAxes = displayAxes } }
            };

            // Sync state for the Axes option items
            {
                var instance = controller.PivotTableViewOptionProvider;

                // Both axis option items are set on every call, so at most one stays checked; for
                // any DisplayAxis other than XAxisOnly and YAxisOnly, both are cleared.
                instance.Find(typeof(OptionItemTypes.View.XAxisOnly)).Checked = displayAxes == DisplayAxis.XAxisOnly;
                instance.Find(typeof(OptionItemTypes.View.YAxisOnly)).Checked = displayAxes == DisplayAxis.YAxisOnly;
            }
        }
    }
    #endregion

    #region DrillUpDownOnHeader Method

    /// <summary>
    /// The down flag is forwarded to the controller, whose ActionCollection is sent back to the
    /// client.
    /// </summary>
    [System.Web.Services.WebMethod]
    public ActionCollection DrillUpDownOnHeader(string statePocketKey, string headerJson, bool down)
    {
        BannerService.CancelCurrentQueries();

        var clientHeader = LegacyWebFormsSerializer.LegacyParseJson<ClientHeader>(headerJson);
        using (WebServiceHelper.AcquireSessionWriteLock())
        {
            var controller = new PivotTableController(statePocketKey);
            return controller.DrillUpDownOnHeader(clientHeader, down);
        }
    }
    #endregion

    #region GetInlineResource Method

    /// <summary>
    /// The cell arrives as a ClientCell object rather than JSON text, and resourcePartId is
    /// forwarded with it.
    /// </summary>
    [System.Web.Services.WebMethod]
    public InlineResourceResponse GetInlineResource(string statePocketKey, ClientCell cell, Guid resourcePartId)
    {
        WebServiceHelper.AcquireSession();
        var controller = new PivotTableController(statePocketKey);
        return controller.GetInlineResource(cell, resourcePartId);
    }
    #endregion
}
