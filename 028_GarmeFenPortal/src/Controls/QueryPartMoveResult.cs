/*
 * Describes the result of moving query parts: which parts were inserted, at what index, and
 * whether the source was removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
    public class QueryPartMoveResult
    {
        public IEnumerable<IQueryPart> InsertedParts { get; }
        public int InsertIndex { get; private set; }
        public bool RemovedSource { get; private set; }

        public QueryPartMoveResult()
        {
            // The empty result has no parts, index 0 and no source removal.
            InsertedParts = Enumerable.Empty<IQueryPart>();
        }

        public QueryPartMoveResult(IEnumerable<IQueryPart> insertedPart, int insertIndex, bool removedSource)
        {
            if (insertedPart == null)
                throw new ArgumentNullException(nameof(insertedPart));

            InsertedParts = insertedPart;
            InsertIndex = insertIndex;
            RemovedSource = removedSource;
            // Every inserted part is flagged as modified when the result is created.
            InsertedParts.ForEach(qp => qp.SetModified(true));
        }
    }
}
