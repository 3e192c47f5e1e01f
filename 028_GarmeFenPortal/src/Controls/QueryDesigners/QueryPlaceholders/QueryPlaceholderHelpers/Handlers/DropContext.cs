/*
 * Wraps the TabDropInfo of a single drag-and-drop and exposes it to drop handlers, computing
 * derived values on first use and caching them in the private fields at the end. The target
 * placeholder helper is passed in. The source helper reuses the target helper when both state
 * pocket keys match and is looked up otherwise. Source query parts are located once, and the same
 * step records whether the first source id belongs to the target's query. GetDropIndex turns the
 * drop target into an insertion position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public class DropContext
    {
        /// <summary>
        /// The MouseButton value that IsRightClick treats as a right click.
        /// </summary>
        private const int RightMouseButton = 2;

        public DropContext(TabDropInfo dropInfo, PlaceholderHelper placeholderHelper)
        {
            _dropInfo = dropInfo;
            TargetPlaceholderHelper = placeholderHelper;
        }

        public TabDropSource SourceType
        {
            get
            {
                return _dropInfo.Source;
            }
        }

        public PlaceholderHelper TargetPlaceholderHelper { get; }

        public bool IsRightClick
        {
            get { return _dropInfo.MouseButton == RightMouseButton; }
        }

        public bool PreferCopy
        {
            get { return _dropInfo.PreferCopy; }
        }

        /// <summary>
        /// Built on first access from the dragged dimension tree nodes and cached;
        /// DimensionTreeQueryParts builds its own drop info and calls the factory separately.
        /// </summary>
        public SetList DimensionTreeSets => 
            _dimensionTreeSets ?? (_dimensionTreeSets = QueryPartFactory.GetSets(GetQueryPartDropInfo()));

        public IEnumerable<IQueryPart> DimensionTreeQueryParts =>
            _dimensionTreeQueryParts ?? (_dimensionTreeQueryParts = QueryPartFactory.GetQueryParts(GetQueryPartDropInfo()));

        private QueryPartDropInfo GetQueryPartDropInfo()
        {
            var dimensionTreeDropInfo = new QueryPartDropInfo {DimensionTreeNodes = _dropInfo.DimensionTreeNodes};
            return dimensionTreeDropInfo;
        }

        IQueryPartFactory QueryPartFactory
        {
            get { return TargetPlaceholderHelper.QueryPartFactory; }
        }

        /// <summary>
        /// If the lookup returns null, the cache stays null and the lookup is repeated on each
        /// access.
        /// </summary>
        public TypedQueryPlaceholder TargetPlaceholder =>
            _targetPlaceholder ?? (_targetPlaceholder = TargetPlaceholderHelper.FindPlaceholderById(_dropInfo.TargetPlaceholderId));

        public IEnumerable<Guid> ResourceIds => _dropInfo.ResourceIds;

        public IReadOnlyList<IQueryPart> GetSourceQueryParts()
        {
            EnsureSourceQueryPartsLocated();
            return _sourceQueryParts;
        }

        /// <summary>
        /// A missing SourcePlaceholderId becomes Guid.Empty through GetValueOrDefault before the
        /// lookup.
        /// </summary>
        public TypedQueryPlaceholder SourcePlaceholder =>
            _sourcePlaceholder ?? (_sourcePlaceholder = SourcePlaceholderHelper.FindPlaceholderById(_dropInfo.SourcePlaceholderId.GetValueOrDefault()));

        public PlaceholderHelper SourcePlaceholderHelper =>
            _sourcePlaceholderHelper ?? (_sourcePlaceholderHelper = GetSourcePlaceholderHelper());

        private PlaceholderHelper GetSourcePlaceholderHelper()
        {
            // Matching state pocket keys mean source and target share a helper, so no second
            // helper is built.
            return _dropInfo.SourcePlaceholderStatePocketKey == _dropInfo.TargetPlaceholderStatePocketKey
                       ? TargetPlaceholderHelper
                       : PlaceholderHelper.FromStatePocketKey(_dropInfo.SourcePlaceholderStatePocketKey);
        }

        public bool IsSourceFromSamePlaceholder
        {
            get { return (_dropInfo.SourcePlaceholderId == _dropInfo.TargetPlaceholderId); }
        }

        public bool IsSourceFromSameQuery
        {
            get
            {
                EnsureSourceQueryPartsLocated();
                return _isSourceFromSameQuery;
            }
        }

        /// <summary>
        /// This attribute tells nullable analysis that _sourceQueryParts is non-null once the
        /// method returns.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_sourceQueryParts))]
        private void EnsureSourceQueryPartsLocated()
        {
            if (_sourceQueryParts == null)
            {
                // Only the first source id is checked against the target query, and First throws
                // if SourceIds is empty.
                var querypart = TargetPlaceholderHelper.Query.FindQueryPart(_dropInfo.SourceIds.First(), false);
                _isSourceFromSameQuery = (querypart != null);
                _sourceQueryParts = _dropInfo.SourceIds.Select(SourcePlaceholderHelper.FindQueryPart).ToList();
            }
        }

        public ICubeDefinition CubeDefinition =>
            TargetPlaceholderHelper.CubeDefinition;

        public int GetDropIndex(IEnumerable<IQueryPart> queryParts)
        {
            switch (_dropInfo.TargetType)
            {
                case TabDropTarget.Title:
                    return 0;
                case TabDropTarget.Tab:
                    // For tabs A, B and C with the drop on B, Head gives 1 (before B) and Tail
                    // gives 2 (between B and C); Single throws unless there is exactly one target
                    // tab id.
                    return CollectionExtensions.IndexOf(queryParts, s => s.Guid == _dropInfo.TargetTabIds.Single())
                           + ((_dropInfo.TargetTabLocation == TabTargetLocation.Head) ? 0 : 1);
                default:
                    // -1 is returned for any target other than the title or a tab.
                    return -1;
            }
        }
        private readonly TabDropInfo _dropInfo;
        private SetList _dimensionTreeSets;
        private IEnumerable<IQueryPart> _dimensionTreeQueryParts;
        private TypedQueryPlaceholder _targetPlaceholder;
        private IReadOnlyList<IQueryPart> _sourceQueryParts;
        private TypedQueryPlaceholder _sourcePlaceholder;
        private PlaceholderHelper _sourcePlaceholderHelper;
        private bool _isSourceFromSameQuery;
    }
}
