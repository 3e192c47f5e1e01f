/*
 * Names a pipeline to search for relationships, optionally limited to some of its staging schema
 * columns, with a flag for foreign-key-only detection.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
	public class DataRelationshipDetectionCandidate
	{
		private readonly IReadOnlyList<ColumnId> _columns;

		public DataRelationshipDetectionCandidate(IPipeline pipeline, bool foreignKeyOnly)
		{
			Pipeline = pipeline;
			ForeignKeyOnly = foreignKeyOnly;
		}


		public DataRelationshipDetectionCandidate(IPipeline pipeline, IReadOnlyList<ColumnId> columns, bool foreignKeyOnly)
		{
			_columns = columns;
			Pipeline = pipeline;
			ForeignKeyOnly = foreignKeyOnly;
		}


		public IPipeline Pipeline { get; set; }


		public IReadOnlyList<IColumn> Columns
		{
			get
			{
				var stagingSchema = Pipeline.Loader.StagingSchema;
				// Columns are resolved against the staging schema on every read. With no id list,
				// the null-conditional leaves columnSubset null and all staging columns are
				// returned. An empty id list returns an empty list.
				var columnSubset = _columns?.Select(c => stagingSchema[c]).NotNull().ToList();
				return columnSubset ?? stagingSchema.Columns;
			}
		}


		public bool ForeignKeyOnly { get; }
	}
}
