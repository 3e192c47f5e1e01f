/*
 * Evaluates a cell set resource and rewrites cell values with HTML from inline resources. Three
 * entry points choose the area and print mode: the whole set for screen, the whole set for print
 * (optionally reusing a given snapshot), and the first page for print. All three go through
 * Evaluate. Evaluate runs the resource's evaluator only when no snapshot is passed, applies the
 * replacer to a non-null result, and returns that same snapshot or null.
 */
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public class ResourceInliningCellSetEvaluator : IResourceInliningCellSetEvaluator
    {
        private readonly CellSetResource           _resource;
        private readonly InlineResourceEvaluator   _inlineResourceEvaluator;
        /// <summary>
        /// Built anew on each access from the current appearance. For example, horizontal size 10
        /// and vertical size 50 give a 10 by 50 area starting at 0,0.
        /// </summary>
        private PagingRectangle Firstpage =>
                new PagingRectangle( 0, 0, _resource.PivotTableAppearance.HorizontalPageSize,
                        _resource.PivotTableAppearance.VerticalPageSize );
        public ResourceInliningCellSetEvaluator( CellSetResource resource, InlineResourceEvaluator inlineResourceEvaluator)
        {
            _resource = resource;
            _inlineResourceEvaluator = inlineResourceEvaluator;
        }

        public CellSetSnapshot EvaluateFull()
            => Evaluate( PagingRectangle.Entire, false );

        public CellSetSnapshot EvaluateFullForPrint( CellSetSnapshot snapshot = null )
            => Evaluate( PagingRectangle.Entire, true, snapshot );

        public CellSetSnapshot EvaluateFirstPageForPrint() 
            => Evaluate( Firstpage, true );

        private CellSetSnapshot Evaluate( IPagingRectangle pagingRectangle, bool forPrint,
                CellSetSnapshot existingSnapshot = null )
        {
            // A passed-in snapshot is used as it is, with no new evaluation, so its area is not
            // checked against pagingRectangle.
            var snapshot = existingSnapshot ?? _resource.CreateEvaluator().Evaluate( pagingRectangle );
            if( snapshot != null )
            {
                CreateSnapshotInlineResourceReplacer( snapshot ).ReplaceCellValuesWithInlineResourceHtml( forPrint );
            }

            return snapshot;
        }
        private SnapshotInlineResourceReplacer CreateSnapshotInlineResourceReplacer(CellSetSnapshot snapshot) =>  
                new SnapshotInlineResourceReplacer( _resource, snapshot, _inlineResourceEvaluator );
    }
}
