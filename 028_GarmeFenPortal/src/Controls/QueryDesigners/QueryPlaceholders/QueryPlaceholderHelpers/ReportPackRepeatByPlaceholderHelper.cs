/*
 * Set list placeholder helper for a report pack's repeat-by sets. Its state pocket stores the
 * report pack and the key of the report pack's own pocket, and the current connection is read from
 * that second pocket. Sets are copied back to ReportPack.RepeatBy after a query part is removed
 * and before each design response. Each response also repopulates the connection drop-down with
 * the pack's queryable connections sorted by caption. When repeat-by sets exist, it labels the
 * repeat-by connection's entry. A disabled helper refuses drops with an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks;
using ReportPackText = GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks.ReportPackText;
using GarmeFen.Presentation;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers
{
    public class ReportPackRepeatByPlaceholderHelper : SetListPlaceholderHelper
    {
        private const string ReportPackKey = "ReportPackKey";
        private const string ReportPackStatePocketKeyKey = "DashboardStatePocketKey";
        private const string EnabledKey = "Enabled";
        private const string CurrentConnectionKey = "CurrentConnection";

        public ReportPackRepeatByPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        public ReportPackRepeatByPlaceholderHelper(ReportPack reportPack,
                                                   IStatePocket reportPackStatePocket,
                                                   IStatePocket statePocket,
                                                   ICubeConnectionInfo connection,
                                                   TemplateInstanceStackController tiesController,
                                                   IDictionary<Guid, int> placeholderSizes)
            : base(reportPack.RepeatBy, statePocket, connection, tiesController, placeholderSizes, false)
        {
            // Only the key of the report pack's pocket is stored; the pocket is looked up again
            // through StaticStatePocketProvider.GetSafe on every access.
            ReportPackStatePocketKey = reportPackStatePocket.StatePocketKey;
            ReportPack = reportPack;

        }

        private ReportPack ReportPack
        {
            get { return (ReportPack)StatePocket[ReportPackKey]; }
            set { StatePocket[ReportPackKey] = value; }
        }

        private string ReportPackStatePocketKey
        {
            get { return StatePocket[ReportPackStatePocketKeyKey] as string; }
            set
            {
                StatePocket[ReportPackStatePocketKeyKey] = value;
            }
        }

        private IStatePocket ReportPackStatePocket
        {
            get { return StaticStatePocketProvider.GetSafe(ReportPackStatePocketKey); }
        }

        public bool Enabled
        {
            // An unset or non-bool value reads as true.
            get { return (StatePocket[EnabledKey] as bool?) ?? true; }
            set { StatePocket[EnabledKey] = value; }
        }

        protected override QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
        {
            // When disabled, the base drop is skipped and the report pack's RepeatBy stays
            // unchanged.
            if (!Enabled)
            {
                return new QueryModificationResult
                {
                    ErrorMessage = ReportPackText.Message_RepeatByPlaceholderDisabled
                };
            }

            return base.TypedDropOnBin(placeholder, tabIds);
        }

        public override void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            // The report pack is synced after the base removal, so RepeatBy reflects the reduced
            // set list.
            base.RemoveQueryPart(id, maintainReferences);
            UpdateReportPack();
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            UpdateReportPack();
            var actionCollecion = base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);

            // The call gets every accessible connection, then only those whose CanQuery is true
            // ordered by BuildCaption, then the current connection from the report pack's pocket.
            actionCollecion.PopulateConnectionDropDown(
                ReportPack.AccessibleConnections,
                ReportPack.AccessibleConnections
                    .Where(connection => connection.CanQuery())
                    .OrderBy(connection => connection.BuildCaption()),
                CurrentConnection);

            PrefixRepeatByConnection(actionCollecion);
            return actionCollecion;
        }

        private void PrefixRepeatByConnection(ActionCollection response)
        {
            // The first PopulateDropDownInfo among the response's actions is taken; First throws
            // InvalidOperationException if the response holds none.
            var items = response.Actions.Select(pair => pair.Value).OfType<PopulateDropDownInfo>().First();

            // The prefix is added only when a repeat-by connection is set and RepeatBy has at
            // least one set.
            if (ReportPack.RepeatByConnection != null && ReportPack.RepeatBy.Sets.Any())
            {
                // An item whose Value equals the repeat-by connection's drop-down value gets
                // Label_SlicingConnection, a space and its old key as its new key; every other
                // item is kept as it is.
                var prefixedItems = items.Items
                    .Select(p => p.Value == ReportPack.RepeatByConnection.ConnectionDropDownValue()
                        ? new KeyValuePair<string, string>(ReportPackText.Label_SlicingConnection + " " + p.Key, p.Value)
                        : p)
                    .ToList();

                // ToList above has already evaluated the projection, so clearing items.Items here
                // does not empty the list that is added back.
                items.Items.Clear();
                items.Items.AddRange(prefixedItems);
            }
        }

        private ICubeConnectionInfo CurrentConnection
        {
            // The connection is null when the report pack's pocket has no value under the key or
            // holds something that is not an ICubeConnectionInfo.
            get { return ReportPackStatePocket[CurrentConnectionKey] as ICubeConnectionInfo; }
        }

        private void UpdateReportPack()
        {
            // RepeatBy receives CopyOfSets, not the set list this helper edits.
            ReportPack.RepeatBy = CopyOfSets;
        }
    }
}
