/*
 * Holds one pending resource extraction together with the state-pocket key of the placeholder
 * helper it came from. Applying it swaps the extracted query parts for a single replacement part
 * in the designer query, then applies the designer query to the base query. The helper is looked
 * up again from the key on every access of SourcePlaceholderHelper.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryPlaceholders;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    internal class PendingResourceExtraction
    {
        private string _helperStatePocketKey;
        private ExtractionInformation _extraction;

        public PendingResourceExtraction(string helperStatePocketKey, ExtractionInformation extraction)
        {
            _helperStatePocketKey = helperStatePocketKey;
            _extraction = extraction;
        }

        public Resource Resource => _extraction.Resource;

        public void ReplaceOriginalQueryPart()
        {
            try
            {
                var originalQueryParts = _extraction.QueryPartIds.Select(SourcePlaceholderHelper.FindQueryPart).ToArray();
                var replacementQueryPart = _extraction.GetReplacementQueryPart(originalQueryParts.First());
                SourcePlaceholderHelper.EnsureDesignerQueryState(designerWant: true, forceClone: false); 
                // Every part after the first is removed, and the first is then replaced in place,
                // so N extracted parts collapse into one replacement at the first part's position.
                originalQueryParts
                    .Skip(1)
                    .ForEach(qp => SourcePlaceholderHelper.RemoveQueryPartFromDesignQuery(qp.Guid, true));
                SourcePlaceholderHelper.ReplaceQueryPart(originalQueryParts.First(), replacementQueryPart);
                SourcePlaceholderHelper.ApplyDesignerQueryToBaseQuery();
            }
            catch
            {
                SourcePlaceholderHelper.EnsureDesignerQueryState(false, false);
                throw;
            }
        }

        public PlaceholderHelper SourcePlaceholderHelper => PlaceholderHelper.FromStatePocketKey(_helperStatePocketKey);
    }
}
