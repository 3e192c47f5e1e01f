/*
 * Appends one (column id, display name) pair to the merge state's match columns and assigns a new
 * MergeState back to the resource's Data. The caller sets PrimaryColumnId and PrimaryColumnName
 * before Execute. The target and additional pipelines carry over, and the mapped columns are
 * copied into a new list.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;
using ObmeDor.Core.DomainModel.Merge;
using System.Collections.Immutable;
using ObmeDor.Core.Relational;




namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class MergeAddPrimaryColumnCommand : ICommand
    {
        private MergeResource MergeResource { get; }

        public MergeAddPrimaryColumnCommand(MergeResource mergeResource)
        {
            MergeResource = mergeResource;
        }
        public ColumnId PrimaryColumnId { get; set; }
        public DisplayName  PrimaryColumnName { get; set; }

        public void Execute()
        {
            MergeResource.Data = UpdatedState(MergeResource.Data);
        }

        private IMergeState UpdatedState(IMergeState mergeState)
        {
            // Append does not check for an existing entry with the same id, so adding a column
            // twice gives two entries; for example, [(a, A)] plus (a, A) becomes [(a, A), (a, A)].
            return new MergeState(
                       mergeState.MergeTarget,
                       mergeState.AdditionalPipelines,
                       mergeState.MatchColumns.Append((PrimaryColumnId, PrimaryColumnName)).ToList(),
                       mergeState.MappedColumns.ToList()
                   );
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }
    }
}
