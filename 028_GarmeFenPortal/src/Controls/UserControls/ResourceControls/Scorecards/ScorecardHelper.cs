/*
 * Turns a composite scorecard's item tree into rows of a tree list control and supplies the
 * helpers its templates use to render those rows. BuildTree must run first: it mirrors the item
 * tree node for node, keyed by item id. PopulateTreeData then walks the tree list and the item
 * tree side by side, matching nodes by that key, and writes the formatted values, status and trend
 * image URLs and tooltips onto each row under the string keys declared here. During template data
 * binding, AddImageIfEmpty and GetDataItemValue read those values back from the current row. The
 * remaining methods adjust the columns and built-in images of the tree list.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
    using DevExpress.Web.ASPxTreeList;
    using DevExpress.Web.ASPxTreeList.Internal;
    using Pelvazo.Old.Metrics;
    using Pelvazo.Attributes;
    using GarmeFen.Core.Cultures;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources.Blobs;
    using GarmeFen.Portal.Controllers;
    using GarmeFen.Portal.Helpers;
    using GarmeFen.Portal.Models.Scorecard;
    using GarmeFen.Resources.Kpis;
    using GarmeFen.Resources.Scorecards;
    using GarmeFen.Resources.Themes;
    using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
    using Pelvazo.Collections;
    using Pelvazo.Collections.Trees;
    using Pelvazo.Helpers;
    using Pelvazo.Olap;
    using Pelvazo.Olap.Kpis;
    using Pelvazo.Text;
    using Pelvazo.Web.Core;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Helper functions for rendering a <see cref="GarmeFen.Resources.Scorecards.CompositeKpi"/>.
    /// </summary>
    public static class ScorecardHelper
    {
        /// <summary>
        /// Keys under which each tree list node stores its values; templates read them back with
        /// GetDataItemValue, so a writer and its readers must use the same key.
        /// </summary>
        public const string StatusImageUrlKey = "StatusImg";
        public const string StatusToolTipKey = "StatusTip";
        public const string TrendImageUrlKey = "TrendImg";
        public const string TrendToolTipKey = "TrendTip";
        public const string ActualKey = "Actual";
        public const string TargetKey = "Target";
        public const string AnchorKey = "Anchor";
        public const string PreviousKey = "Previous";
        /// <summary>
        /// Used as a prefix: extra pins are stored as "Other0", "Other1" and so on, one per entry
        /// in the result's OtherPins.
        /// </summary>
        public const string OtherPinKey = "Other";
        public const string VarianceKey = "Variance";
        public const string RootKey = "Root";
        public const string LayerKey = "IsKpiLayer";
        public const string KpiKey = "Kpi";
        public const string LinkKey = "LinkId";
        public const string OwnLinkKey = "OwnLink";
        public const string LinkToolTipKey = "LinkTip";
        public const string IdKey = "Id";
        public const string NameKey = "Name";
        public const string WeightKey = "Weight";
        public const string RowToolTipKey = "RowToolTip";
        /// <summary>
        /// Edge length in pixels of status and trend images on screen; print output scales it in
        /// GetStatusImageRenderSize.
        /// </summary>
        public static readonly int StatusImageSize = 16;

        /// <summary>
        /// Shown in place of any value that is not a real number.
        /// </summary>
        private static string AbsentValueMarker => "-";

        /// <summary>
        /// Clears the tree list, then adds each child of the scorecard's root as a top-level node.
        /// The scorecard root itself gets no node of its own; it pairs with the tree list's
        /// RootNode in PopulateTreeData.
        /// </summary>
        public static void BuildTree(ASPxTreeList tree, CompositeKpi scorecard)
        {
            tree.ClearNodes();
            foreach (var child in scorecard.ItemTree.Root.Children)
            {
                BuildNodeRecursive(tree, tree.RootNode, child);
            }
        }

        /// <summary>
        /// Appends one node for the item and then recurses into its children, so the tree list has
        /// the same shape and order as the item tree.
        /// </summary>
        private static void BuildNodeRecursive(ASPxTreeList treeControl, TreeListNode parentTreeNode, NTreeNode<ScorecardItemNodeInfo> scorecardNode)
        {
            // The key is the item's Guid in "N" format (32 hex digits, no dashes);
            // PopulateTreeDataRecursive parses it back with new Guid to find the matching item.
            var treeNode = treeControl.AppendNode(scorecardNode.NodeValue.Id.ToString("N"), parentTreeNode);
            treeNode.Expanded = scorecardNode.NodeValue.Appearance.Expanded;
            treeNode[RootKey] = scorecardNode.IsRoot;
            treeNode[LayerKey] = scorecardNode.IsDimensionKpiSlice();
            treeNode[KpiKey] = scorecardNode.IsKpi();
            treeNode[IdKey] = treeNode.Key;
            // The drill-through link comes from the node that GetLinkNode returns, which need not
            // be this item; OwnLinkKey records whether the item holds its own link.
            var linkNode = scorecardNode.GetLinkNode();
            if (
                linkNode.NodeValue.Appearance.DrillThroughLink != null &&
                linkNode.NodeValue.Appearance.DrillThroughLink.IsUsable)
            {
                treeNode[LinkKey] = linkNode.NodeValue.Appearance.DrillThroughLink.Id.ToString();
                treeNode[LinkToolTipKey] = ScorecardViewText.FormatString_ToolTip_DrillIcon_LinkPresent.FormatWith(linkNode.NodeValue.Appearance.DrillThroughLink.Name?.Value);
                treeNode[OwnLinkKey] = scorecardNode.ContainsOwnLink();
            }
            else
            {
                // With no usable link, LinkKey is cleared and only the absent-link tooltip is set;
                // OwnLinkKey is left unset.
                treeNode[LinkKey] = null;
                treeNode[LinkToolTipKey] = ScorecardViewText.ToolTip_DrillIcon_LinkAbsent;
            }
            treeNode[NameKey] = scorecardNode.GetCaption();

            foreach (var child in scorecardNode.Children)
            {
                BuildNodeRecursive(treeControl, treeNode, child);
            }
        }

        /// <summary>
        /// Expects the node structure that BuildTree created for the same scorecard. A scorecard
        /// whose root has no children writes nothing.
        /// </summary>
        public static void PopulateTreeData(ASPxTreeList tree, CompositeKpi scorecard, IThemeManager themeManager, IScorecardNodeThemeManagerFactory nodeThemeManagerFactory, bool isForPrint, IContentUrlResolver urlResolver)
        {
            if (scorecard.ItemTree.Root.HasChildren)
            {
                PopulateTreeDataRecursive(scorecard, tree.RootNode, scorecard.ItemTree.Root, themeManager, isForPrint, nodeThemeManagerFactory, urlResolver);
            }
        }

        /// <summary>
        /// Depth-first walk that pairs each tree list node with its item. Children are still
        /// visited when an item hides its values, so hidden groups do not hide the data of their
        /// descendants.
        /// </summary>
        private static void PopulateTreeDataRecursive(
            CompositeKpi scorecard,
            TreeListNode treeListNode,
            NTreeNode<ScorecardItemNodeInfo> scorecardItem,
            IThemeManager themeManager,
            bool isForPrint,
            IScorecardNodeThemeManagerFactory nodeThemeManagerFactory,
            IContentUrlResolver urlResolver)
        {
            if (scorecardItem.NodeValue.Appearance.ShowValues)
            {
                PopulateTreeNodeData(scorecard, treeListNode, scorecardItem, themeManager, isForPrint, nodeThemeManagerFactory, urlResolver);
            }

            foreach (TreeListNode subNode in treeListNode.ChildNodes)
            {
                var currentNode = subNode;
                // Single throws if no child, or more than one child, carries the node's id, so the
                // tree list must still match the item tree when this runs.
                var subNodeValue = scorecardItem.Children.Single(n => n.NodeValue.Id == new Guid(currentNode.Key));
                PopulateTreeDataRecursive(scorecard, subNode, subNodeValue, themeManager, isForPrint, nodeThemeManagerFactory, urlResolver);
            }
        }

        /// <summary>
        /// Writes one row's values. Rows with an error or a missing KPI get warning images and a
        /// tooltip and stop early. All others get formatted numbers, weight, a row tooltip, status
        /// and trend info, and any extra pins.
        /// </summary>
        private static void PopulateTreeNodeData(
            [NotNull] CompositeKpi scorecard,
            [NotNull] TreeListNode treeNode,
            [NotNull] NTreeNode<ScorecardItemNodeInfo> scorecardNode,
            [NotNull] IThemeManager themeManager,
            bool isForPrint,
            IScorecardNodeThemeManagerFactory nodeThemeManagerFactory,
            IContentUrlResolver urlResolver)
        {
            if (scorecard == null)
            {
                throw new ArgumentNullException(nameof(scorecard));
            }

            if (treeNode == null)
            {
                throw new ArgumentNullException(nameof(treeNode));
            }

            if (scorecardNode == null)
            {
                throw new ArgumentNullException(nameof(scorecardNode));
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException(nameof(themeManager));
            }

            //// if we have no data at all then we will show warnings on the nodes and return.
            var kpiData = scorecardNode.NodeValue.CachedKpiResult;
            // A missing cached result is recorded on the item as its LastError, so the error
            // branch below handles it, and the error stays on the item after this call.
            if (kpiData == null)
            {
                scorecardNode.NodeValue.LastError = new Exception(UserControlText.Message_UnexpectedError);
            }

            if (scorecardNode.NodeValue.LastError != null)
            {
                treeNode[TrendImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_trend_unknown_png);
                treeNode[StatusImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Images_IconWarning_png);
                treeNode[RowToolTipKey] = ScorecardViewText.FormatString_ToolTip_Kpi_Error.FormatWith(scorecardNode.NodeValue.LastError.Message);
                return;
            }
            // The item is a KPI or a dimension slice but its KPI cannot be read. If the referenced
            // resource exists the tooltip reports a permission problem with its name and folder;
            // otherwise it reports a missing dependency.
            if (scorecardNode.GetKpiSafe() == null && (scorecardNode.IsKpi() || scorecardNode.IsDimensionKpiSlice()))
            {
                treeNode[TrendImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_trend_unknown_png);
                treeNode[StatusImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Images_IconWarning_png);
                var reference = scorecardNode.NodeValue.Resource;
                treeNode[RowToolTipKey] = reference.ResourceExists ? ScorecardViewText.Tooltip_KpiPermissionError.FormatWith(reference.Name?.Value, reference.FolderPath) : ScorecardViewText.ToolTip_KpiDependencyMissing;
                return;
            }

            string formatString;
            if (scorecardNode.IsKpi() || scorecardNode.IsDimensionKpiSlice() || scorecardNode.IsGroupWithKpiRollup())
            {
                // The theme manager is cached on the node. A dimension slice reuses its parent's
                // manager, which is created and cached on the parent here when the parent was not
                // populated, for example because it hides its values.
                if (scorecardNode.NodeValue.CachedThemeManager == null)
                {
                    scorecardNode.NodeValue.CachedThemeManager = scorecardNode.IsDimensionKpiSlice() ? (scorecardNode.Parent.NodeValue.CachedThemeManager ?? (scorecardNode.Parent.NodeValue.CachedThemeManager = nodeThemeManagerFactory.ForNode(scorecardNode.Parent))) : nodeThemeManagerFactory.ForNode(scorecardNode);
                }

                // The format string comes from the KPI, using the decimal digits of the node's
                // cached theme manager. For a group with a KPI rollup, GetKpi supplies the rollup
                // KPI.
                formatString = scorecardNode.GetKpi().GetFormatString(scorecardNode.NodeValue.CachedThemeManager[ThemeComponents.CommonComponents.Kpis.Gauge.DecimalDigits].ToInt());
            }
            else
            {
                // Plain groups show rolled-up values as percentages.
                formatString = NumberFormat.Percent.StringFormatString;
            }

            // Each value goes through GetTextValue, so any value that is not a real number appears
            // as the absent-value marker.
            treeNode[ActualKey] = GetTextValue(kpiData.Actual, formatString);
            treeNode[TargetKey] = GetTextValue(kpiData.Target, formatString);
            treeNode[VarianceKey] = GetTextValue(kpiData.Variance, formatString);
            treeNode[AnchorKey] = GetTextValue(kpiData.Anchor, formatString);
            treeNode[PreviousKey] = GetTextValue(kpiData.Previous, formatString);
            treeNode[WeightKey] = scorecardNode.NodeValue.Weight;
            treeNode[RowToolTipKey] = GetRowToolTip(scorecardNode);

            SetStatusInfoOnNode(scorecard, treeNode, scorecardNode, isForPrint, kpiData, urlResolver);
            SetTrendInfoOnNode(treeNode, scorecardNode, themeManager, kpiData, urlResolver);
            // The loop index becomes the key suffix, so a result with three other pins fills
            // Other0, Other1 and Other2.
            for (var i = 0; i < kpiData.OtherPins.Count; i++)
            {
                treeNode[OtherPinKey + i.ToString()] = GetTextValue(kpiData.OtherPins[i].Value, formatString);
            }
        }

        /// <summary>
        /// Picks the status image and tooltip from the kind of item and which numbers are real. The
        /// branches run in order: KPI or slice with a real actual, then group with a real rollup,
        /// then a fallback for everything else.
        /// </summary>
        private static void SetStatusInfoOnNode(
            CompositeKpi scorecard,
            TreeListNode treeNode,
            NTreeNode<ScorecardItemNodeInfo> scorecardNode,
            bool isForPrint,
            IKpiResult kpiData,
            IContentUrlResolver urlResolver)
        {
            if ((scorecardNode.IsDimensionKpiSlice() || scorecardNode.IsKpi()) && kpiData.Actual.IsRealNumber)
            {
                // The colour comes from where the actual value falls among the result's
                // boundaries, using the theme manager cached on the node by PopulateTreeNodeData.
                treeNode[StatusImageUrlKey] = GetStatusImageUrl(kpiData, scorecardNode.NodeValue.CachedThemeManager, scorecardNode.GetKpi().LessIsBetter, isForPrint);

                // Only KPIs with a real rollup value get a status tooltip here; dimension slices
                // get an image but no tooltip.
                if (scorecardNode.IsKpi() && kpiData.RollupValue.IsRealNumber)
                {
                    var valueString = scorecardNode.GetRollupString();
                    if (kpiData.TimeMembersOfActual.IsNotEmpty())
                    {
                        valueString += $" ({kpiData.TimeMembersOfActual})";
                    }

                    // The wording depends on how the parent rolls up. Only the weighted-average
                    // text is given the weight to show.
                    if (scorecardNode.Parent.GetRollupType(scorecard) == ScorecardRollupType.WeightedAverage)
                    {
                        treeNode[StatusToolTipKey] = ScorecardViewText.FormatString_ToolTip_Status_Kpi_WeightedAverage.FormatWith(scorecardNode.GetKpi().Name.Value, valueString, scorecardNode.NodeValue.Weight);
                    }
                    else
                    {
                        treeNode[StatusToolTipKey] = ScorecardViewText.FormatString_ToolTip_Status_Kpi_PercolateIssues.FormatWith(scorecardNode.GetKpi().Name.Value, valueString);
                    }
                }
            }
            else if (scorecardNode.IsGroup() && kpiData.RollupValue.IsRealNumber)
            {
                var rollupValue = kpiData.RollupValue;
                // A group with a KPI rollup is coloured like a KPI. Other groups use an icon from
                // their status icon set, or the default set, chosen by the rollup value.
                if (scorecardNode.IsGroupWithKpiRollup())
                {
                    treeNode[StatusImageUrlKey] = GetStatusImageUrl(kpiData, scorecardNode.NodeValue.CachedThemeManager, scorecardNode.GetKpi().LessIsBetter, isForPrint);
                }
                else
                {
                    var iconSet = scorecardNode.GetStatusIconSet() ?? StatusIconSet.DefaultStatusIcons.ResourceForRead;
                    var icon = iconSet.GetIconForValue(rollupValue.NumericValue);
                    // The icon's image bytes are copied into a new stream and registered with the
                    // application image pool, whose return value is stored as the image URL.
                    var stream = new MemoryStream();
                    var imageSetBytes = icon.ResourceForRead.GetImageData();
                    stream.Write(imageSetBytes, 0, imageSetBytes.Length);
                    treeNode[StatusImageUrlKey] = ApplicationImagePool.Instance.Add(stream, icon.ResourceForRead.MimeType);
                }

                treeNode[StatusToolTipKey] = GetRollupCalculationText(scorecard, scorecardNode);
            }
            else // not calculated yet
            {
                treeNode[StatusImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_status_unknown_png);
                if (scorecardNode.IsKpi())
                {
                    treeNode[StatusToolTipKey] = ScorecardViewText.ToolTip_RollupUnavailable_Kpi;
                }
                else if (scorecardNode.IsGroupWithKpiRollup())
                {
                    treeNode[StatusToolTipKey] = ScorecardViewText.ToolTip_KpiRollupUnavailable_Group.FormatWith(scorecardNode.NodeValue.Resource.Name?.Value);
                }
                else if (scorecardNode.IsGroup())
                {
                    treeNode[StatusToolTipKey] = ScorecardViewText.ToolTip_RollupUnavailable_Group;
                }
            }
        }

        /// <summary>
        /// Sets the trend arrow and tooltip. Arrows here always use the screen size, because the
        /// print flag passed on is false whatever the row's own print setting, and they use the
        /// shared theme manager rather than the node's cached one.
        /// </summary>
        private static void SetTrendInfoOnNode(
            TreeListNode treeNode,
            NTreeNode<ScorecardItemNodeInfo> scorecardNode,
            IThemeManager themeManager,
            IKpiResult kpiData,
            IContentUrlResolver urlResolver)
        {
            if (kpiData.Trend.IsRealNumber)
            {
                if (scorecardNode.IsKpi() || scorecardNode.IsDimensionKpiSlice())
                {
                    var kpi = scorecardNode.GetKpi();
                    treeNode[TrendImageUrlKey] = GetTrendImageUrl(kpiData.Trend.NumericValue, kpi.LessIsBetter, false, themeManager);
                }
                else
                {
                    // For groups, less counts as better only when there is at least one KPI and
                    // every KPI says so; a group with no KPIs is treated as more-is-better.
                    var allKpis = scorecardNode.AllKpis().ToList();
                    var lessIsBetter = allKpis.Any() && allKpis.All(kpi => kpi.LessIsBetter);
                    treeNode[TrendImageUrlKey] = GetTrendImageUrl(kpiData.Trend.NumericValue, lessIsBetter, false, themeManager);
                }
            }
            else
            { // not calculated yet
                // An invalid anchor shows a warning icon instead of the unknown-trend image.
                if (kpiData.InvalidAnchor)
                {
                    treeNode[TrendToolTipKey] = ScorecardViewText.ToolTip_InvalidAnchor;
                    treeNode[TrendImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Images_IconWarning_png);
                }
                else
                {
                    treeNode[TrendImageUrlKey] = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_Scorecards_trend_unknown_png);
                    if (scorecardNode.IsKpi() || scorecardNode.IsDimensionKpiSlice())
                    {
                        treeNode[TrendToolTipKey] = ScorecardViewText.FormatString_ToolTip_TrendUnavailable_Kpi;
                    }
                    else
                    {
                        treeNode[TrendToolTipKey] = ScorecardViewText.ToolTip_TrendUnavailable_Group;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the group status tooltip. The root row uses the scorecard's name as its caption.
        /// A KPI rollup gives one line; other rollup types give a header line plus one line per
        /// child, joined with newlines.
        /// </summary>
        private static string GetRollupCalculationText(CompositeKpi scorecard, NTreeNode<ScorecardItemNodeInfo> node)
        {
            var caption = node.IsRoot ? scorecard.Name.Value : node.GetCaption();
            var rollupType = node.GetRollupType(scorecard);
            if (rollupType == ScorecardRollupType.Kpi)
            {
                return GetKpiRollupText(node, caption);
            }

            var retVal = new List<string>(1) { ScorecardViewText.FormatString_ToolTip_Status_Group_Caption.FormatWith(caption, rollupType.GetLocalized(), node.GetRollupString()) };
            // The same format is used for every child line. The weight is passed in both cases,
            // but only the weighted-average format is meant to show it.
            var format = node.GetRollupType(scorecard) == ScorecardRollupType.WeightedAverage ? ScorecardViewText.FormatString_ToolTip_Status_Group_Child_WeightedAverage : ScorecardViewText.FormatString_ToolTip_Status_Group_Child_PercolateIssues;
            foreach (var child in node.Children)
            {
                retVal.Add(format.FormatWith(child.GetCaption(), child.GetRollupString(), child.NodeValue.Weight));
            }

            return retVal.Join("\n");
        }

        /// <summary>
        /// One-line text naming the rollup type, the KPI resource that supplies the rollup, and the
        /// rollup value.
        /// </summary>
        private static string GetKpiRollupText(NTreeNode<ScorecardItemNodeInfo> node, string caption)
        {
            return ScorecardViewText.FormatString_ToolTip_Status_Kpi_Rollup.FormatWith(caption, ScorecardRollupType.Kpi.GetLocalized(), node.NodeValue.Resource.Name?.Value, node.GetRollupString());
        }

        /// <summary>
        /// Non-real numbers become "-". With a non-empty format, the number is formatted with the
        /// portal's formatting culture, the format acting as a composite format string with the
        /// number as argument 0. With an empty format, the value's own formatted text is used.
        /// </summary>
        private static string GetTextValue(FormattedNumber value, string format)
        {
            if (value.IsRealNumber)
            {
                if (!format.IsNullOrEmpty())
                {
                    return string.Format(CurrentCultures.Formatting, format, value.NumericValue);
                }
                else
                {
                    return value.FormattedValue;
                }
            }
            else
            {
                return AbsentValueMarker;
            }
        }

        /// <summary>
        /// Only KPIs get a row tooltip, their description; groups and dimension slices return null.
        /// </summary>
        public static string GetRowToolTip(NTreeNode<ScorecardItemNodeInfo> node)
        {
            if (!node.IsKpi())
            {
                return null;
            }

            return node.GetKpi().Description.Value;
        }

        /// <summary>
        /// Returns a fixed-size image, or with no URL a label holding a non-breaking space so the
        /// cell still renders something.
        /// </summary>
        public static WebControl GetStatusIcon(string imageUrl)
        {
            if (imageUrl.IsNotEmpty())
            {
                return new System.Web.UI.WebControls.Image
                {
                    ImageUrl = imageUrl,
                    Width = Unit.Pixel(StatusImageSize),
                    Height = Unit.Pixel(StatusImageSize)
                };
            }
            else
            {
                return new Label { Text = "&nbsp;" };
            }
        }

        /// <summary>
        /// Does nothing when the scorecard lists no visible columns. Otherwise it hides every
        /// column, then shows the listed ones in list order. Names with no matching column are
        /// skipped without using up an index: ["Actual", "Unknown", "Target"] gives Actual index 0
        /// and Target index 1.
        /// </summary>
        public static void LoadColumnOrdering(CompositeKpi resourceInstance, ASPxTreeList scorecardTree)
        {
            if (resourceInstance.VisibleColumns.Any())
            {
                foreach (TreeListColumn treeColumn in scorecardTree.Columns)
                {
                    treeColumn.Visible = false;
                }

                var visibleIndex = 0;
                foreach (var columnName in resourceInstance.VisibleColumns)
                {
                    var treeColumn = scorecardTree.Columns[columnName];
                    if (treeColumn != null)
                    {
                        treeColumn.Visible = true;
                        treeColumn.VisibleIndex = visibleIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Hides columns until the visible widths fit the given width. Height is only checked for
        /// null, and nothing happens unless both sizes are given.
        /// </summary>
        public static void AdjustColumnsToFit(ASPxTreeList treeList, double? width, double? height)
        {
            if (width == null || height == null)
            {
                return;
            }

            var columns = treeList.Columns.Cast<TreeListColumn>().ToList();
            var columnRemovalOrder = ScorecardColumns.Primary.ToList();
            foreach (var column in columns)
            {
                // Columns with no positive width count as 50 units, so they still take part in the
                // width sum.
                if (column.Width.Value < 1)
                {
                    column.Width = new Unit(50);
                }

                // Unnamed columns are given a name from ToString, because the removal list and the
                // lookup below work by name.
                if (column.Name.IsNullOrEmpty())
                {
                    column.Name = column.ToString();
                }

                var columnName = column.Name;
                // The primary columns come first, then every other column that is not mandatory,
                // in control order. Mandatory columns are never hidden unless they are also listed
                // as primary.
                if (!columnRemovalOrder.Contains(columnName) && !ScorecardColumns.Mandatory.Contains(columnName))
                {
                    columnRemovalOrder.Add(columnName);
                }
            }

            // After reversing, the appended non-primary columns are hidden first, last column
            // first, and the primary columns are hidden last, in reverse order.
            columnRemovalOrder.Reverse();
            var summedColumnWidth = columns.Where(c => c.Visible).Sum(c => c.Width.Value);
            // Example: width 200 and four visible columns of 80 sum to 320. Hiding one gives 240,
            // hiding another gives 160, and the loop stops. Hiding a column that is already hidden
            // leaves the sum unchanged.
            while (columnRemovalOrder.Any() && summedColumnWidth > width)
            {
                var columnName = columnRemovalOrder[0];
                columnRemovalOrder.RemoveAt(0);

                // Single throws if a primary column name matches no column, or matches more than
                // one.
                columns.Single(c => c.Name == columnName).Visible = false;
                summedColumnWidth = columns.Where(c => c.Visible).Sum(c => c.Width.Value);
            }
        }

        /// <summary>
        /// Sets each column's caption from the scorecard's caption for that column name,
        /// HTML-escaped, so every column name must have an entry in ColumnCaptions.
        /// </summary>
        public static void SetColumnCaptions(this ASPxTreeList scorecardTree, CompositeKpi resourceInstance)
        {
            foreach (TreeListColumn column in scorecardTree.Columns)
            {
                column.Caption = resourceInstance.ColumnCaptions[column.Name].Value.EscapeForHtml();
            }
        }

        /// <summary>
        /// For print, the base size is multiplied by the print scaling and truncated to an int.
        /// </summary>
        private static int GetStatusImageRenderSize(bool scaleForPrint)
        {
            return scaleForPrint
                ? (int)(StatusImageSize * PrintResolution.PrintImageScaling)
                : StatusImageSize;
        }

        /// <summary>
        /// Status gauge URL for a result: picks the band colour, then builds the generated-image
        /// URL.
        /// </summary>
        public static string GetStatusImageUrl(this IKpiResult result, IThemeManager themeManager, bool lessIsBetter, bool forPrint)
        {
            return GetStatusImageUrl(GetColorString(result, themeManager, lessIsBetter), forPrint);
        }

        /// <summary>
        /// Walks the bands in order and takes the colour of the first band whose upper boundary
        /// exceeds the actual value; a value at or above every upper boundary keeps the last
        /// colour. Example: boundaries 0, 50, 80, 100 give three colours. An actual of 60 is not
        /// below 50 but is below 80, so it gets colour 1; 120 gets colour 2; -5 gets colour 0,
        /// since Boundaries[0] is never compared.
        /// </summary>
        private static string GetColorString(IKpiResult result, IThemeManager themeManager, bool lessIsBetter)
        {
            var colorList = BuildColorList(result, themeManager, lessIsBetter);
            var i = 0;
            var color = colorList.Last();
            foreach (var colorCandidate in colorList)
            {
                if (result.Actual < (FormattedNumber)result.Boundaries[i + 1].Value.NumericValue)
                {
                    color = colorCandidate;
                    break;
                }

                i++;
            }

            // Html colour text with the leading '#' removed, as the image generator's Color
            // parameter takes it.
            return ColorTranslator.ToHtml(color).TrimStart(new[] { '#' });
        }

        /// <summary>
        /// One colour per band, so n boundaries give n - 1 colours, blended from the theme's
        /// worst-case colour to its best-case colour.
        /// </summary>
        private static List<Color> BuildColorList(IKpiResult result, IThemeManager themeManager, bool lessIsBetter)
        {
            var colorList = new List<Color>();
            colorList.AddRange(ColorHandler.GetColorsBetween(themeManager.GetComponent(ThemeComponents.CommonComponents.Kpis.Gauge.WorstCaseColor).AsColor(), themeManager.GetComponent(ThemeComponents.CommonComponents.Kpis.Gauge.BestCaseColor).AsColor(), result.Boundaries.Count - 1));
            // Reversing puts the best-case colour on the lowest band, so a small value reads as good
            // when less is better.
            if (lessIsBetter)
            {
                colorList.Reverse();
            }

            return colorList;
        }

        /// <summary>
        /// The colour and pixel size go to the status indicator image generator; print output also
        /// gets a white background.
        /// </summary>
        private static string GetStatusImageUrl(string colorString, bool forPrint)
        {
            var parameters = new List<Pelvazo.Web.Core.UrlParameter>(2)
            {
                new Pelvazo.Web.Core.UrlParameter("Color", colorString),
                new Pelvazo.Web.Core.UrlParameter("Size", GetStatusImageRenderSize(forPrint).ToPlainString())
            };
            if (forPrint)
            {
                parameters.Add(new Pelvazo.Web.Core.UrlParameter("BackColor", "FFFFFF"));
            }

            return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.StatusIndicator.xaml", parameters.ToArray());
        }

        public static string GetTrendImageUrl(double trendValue, bool lessIsBetter, bool forPrint, IThemeManager themeManager)
        {
            // Turns the trend into an angle: a trend of 1 gives -90, -1 gives 90 and 0.5 gives
            // -45. The angle is written with the invariant culture so the decimal separator is
            // always a point.
            var angle = -1 * trendValue * 90;
            // A zero trend uses black. Otherwise the best-case colour is used when the
            // direction counts as good, either falling while less is better or rising while it is
            // not. Any other non-zero trend uses the worst-case colour.
            var color = trendValue == 0 ? themeManager[ThemeComponents.BaseComponent.Black] : lessIsBetter == trendValue < 0 ? themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.BestCaseColor] : themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.WorstCaseColor];
            var parameters = new List<Pelvazo.Web.Core.UrlParameter>(3)
            {
                new Pelvazo.Web.Core.UrlParameter("Size", GetStatusImageRenderSize(forPrint).ToPlainString()),
                new Pelvazo.Web.Core.UrlParameter("Angle", angle.ToString(CultureInfo.InvariantCulture)),
                new Pelvazo.Web.Core.UrlParameter("Color", color)
            };
            if (forPrint)
            {
                parameters.Add(new Pelvazo.Web.Core.UrlParameter("BackColor", "#FFFFFF"));
            }

            return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.TrendArrow.xaml", parameters.ToArray());
        }

        /// <summary>
        /// Adds the icon only if the placeholder is still empty, so repeated data binding does not
        /// stack icons; in that case it returns null. The URL and tooltip are read from the row
        /// currently being bound.
        /// </summary>
        public static WebControl AddImageIfEmpty(Control placeholder, Page page, string imageUrlKey, string imageTooltipKey)
        {
            if (placeholder.Controls.Count > 0)
            {
                return null;
            }

            var statusIcon = GetStatusIcon(GetDataItemValue<string>(page, imageUrlKey));
            // With no tooltip key the title attribute is set to null.
            statusIcon.Attributes["title"] = imageTooltipKey != null ? GetDataItemValue<string>(page, imageTooltipKey) : null;
            placeholder.Controls.Add(statusIcon);
            return statusIcon;
        }

        /// <summary>
        /// Only valid while a tree list template is data bound, since the page's current data item
        /// must be a TreeListTemplateDataItem; the key must match one written during population,
        /// and the cast to T must fit the stored value.
        /// </summary>
        public static T GetDataItemValue<T>(this Page page, string key)
        {
            return (T)((TreeListTemplateDataItem)page.GetDataItem()).Row.GetValue(key);
        }

        /// <summary>
        /// Replaces the tree list's built-in button, arrow, sort and close images with portal
        /// content, fixing expand and collapse buttons at 9 pixels and close buttons at 16.
        /// </summary>
        public static void SetDevExImages(this ASPxTreeList treeList, IContentUrlResolver urlResolver)
        {
            treeList.Images.ExpandedButton.Url = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_Collapse_svg);
            treeList.Images.ExpandedButton.Width = 9;
            treeList.Images.ExpandedButton.Height = 9;
            treeList.Images.CollapsedButton.Url = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_Expand_svg);
            treeList.Images.CollapsedButton.Width = 9;
            treeList.Images.CollapsedButton.Height = 9;
            treeList.Images.DragAndDropArrowDown.Url = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowDown_gif);
            treeList.Images.DragAndDropArrowUp.Url = urlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowUp_gif);
            treeList.Images.SortAscending.Url = urlResolver.Create(PortalContent.Controls_DevExpressResources_Images_SortAscending_png);
            treeList.Images.SortDescending.Url = urlResolver.Create(PortalContent.Controls_DevExpressResources_Images_SortDescending_png);
            treeList.Images.PopupEditFormWindowClose.Url = urlResolver.Create(PortalContent.Pages_Images_Close_svg);
            treeList.Images.PopupEditFormWindowClose.Width = 16;
            treeList.Images.PopupEditFormWindowClose.Height = 16;
            treeList.Images.CustomizationWindowClose.Url = urlResolver.Create(PortalContent.Pages_Images_Close_svg);
            treeList.Images.CustomizationWindowClose.Width = 16;
            treeList.Images.CustomizationWindowClose.Height = 16;
        }
    }
}
