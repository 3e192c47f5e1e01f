/*
 * Describes one source-loaded pipeline for relationship detection, optionally narrowed to a set of
 * column ids. The one-argument constructor leaves the column list null and ForeignKeyOnly false.
 * The two-argument constructor stores the columns and sets ForeignKeyOnly true, so narrowing and
 * foreign-key-only mode always come together.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Relational.Profiling
{
    public class SourceRelationshipDetectionCandidate
    {
        private readonly IReadOnlyList<ColumnId>? _columns;

        public SourceRelationshipDetectionCandidate(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            Pipeline = pipeline;
            ForeignKeyOnly = false;
        }

        public SourceRelationshipDetectionCandidate(IPipeline<IFromDataSourceTableLoader> pipeline, IReadOnlyList<ColumnId> columns)
        {
            Pipeline = pipeline;
            this._columns = columns;
            this.ForeignKeyOnly = true;
        }

        public IPipeline<IFromDataSourceTableLoader> Pipeline { get; set; }

        /// <summary>
        /// Null means no column restriction. Otherwise each id is looked up in the loader's staging
        /// schema on every read, building a new list each time, so it reflects the schema current
        /// at that moment.
        /// </summary>
        public IReadOnlyList<IColumn>? Columns
        {
            get
            {
                if (_columns == null)
                    return null;

                IPipelineTableSchema stagingSchema = Pipeline.Loader.StagingSchema;

                return _columns.Select(c => stagingSchema[c]).ToList();
            }
        }

        /// <summary>
        /// Indicates that we only care about FK matching. Skips PK matching.
        /// </summary>
        public bool ForeignKeyOnly { get; }
    }
}
