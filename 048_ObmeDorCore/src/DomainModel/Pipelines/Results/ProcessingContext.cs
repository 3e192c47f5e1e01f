/*
 * Tracks, for one pipeline run, the staging table and the views created after it in the order they
 * are added; subclasses choose the staging table type.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Primitives;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results
{
    internal abstract class ProcessingContext<T> where T : ITableId
    {
        private readonly IPipeline _pipeline;
        private readonly List<ITableId> _createdViews;

        protected ProcessingContext(IPipeline pipeline)
        {
            _pipeline = pipeline;
            _createdViews = new List<ITableId>();
        }

        public abstract T StagingTable { get; }

        /// <summary>
        /// With no views added this returns the staging table; after AddView(a) then AddView(b) it
        /// returns b.
        /// </summary>
        public ITableId LastCreatedTableId => !_createdViews.Any() ? StagingTable : _createdViews.Last();

        public IReadOnlyList<ITableId> CreatedViews => _createdViews;

        public DatabaseName PipelineName => _pipeline.DerivedPipelineName.Database;

        public IWarehouseTableId WarehouseTableId => _pipeline.WarehouseTableId;

        public void AddView(ITableId view)
        {
            _createdViews.Add(view);
        }
    }
}
