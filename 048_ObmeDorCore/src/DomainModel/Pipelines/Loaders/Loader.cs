/*
 * Serves as the common base for all loaders. It reads and edits key columns through an
 * ILoaderState and leaves the schemas and pipeline references to subclasses. Keys are not cached:
 * each read is built again from the state's primary and additional key references.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public abstract class Loader : ILoader
	{
		private readonly ILoaderState _state;

		public abstract IPipelineTableSchema StagingSchema { get; }
		public abstract IPipelineTableSchema SourceSchema { get; }
		public abstract IReadOnlyList<IPipelineReference> PipelineReferences { get; }

		protected Loader(ILoaderState state)
		{
			_state = state;
		}

		public IStepDataInfo DataInfo => _state.DataInfo;

		public IReadOnlyList<ColumnId> Keys
		{
			get
			{
				// The primary key comes first, then the additional keys, with null ColumnIds
				// removed and duplicates dropped while order is kept. For example, primary A with
				// additional [B, A] gives [A, B].
				return ((IEnumerable<ILocalColumnReference>)_state.PrimaryKeyColumnReference.Maybe())
					.Concat(_state.AdditionalKeyColumnReferences)
					.Select(k => k.ColumnId)
					.NotNull()
					.Distinct()
					.ToArray();
			}
		}


		/// <summary>
		/// Rebuilds the Keys array on each call, so checking many columns repeats that work every
		/// time.
		/// </summary>
		public bool IsKey(ColumnId columnId)
		{
			return Keys.Contains(columnId);
		}


		/// <summary>
		/// Null when no primary key is set, as after ClearKeys or the short
		/// FromDateSettingsLoaderState constructor.
		/// </summary>
		public ColumnId PrimaryKeyColumnId => _state.PrimaryKeyColumnReference?.ColumnId;

		public void ClearKeys()
		{
			_state.ClearKeys();
		}

		public void AddKey(ILocalColumnReference key)
		{
			_state.AddAdditionalKey(key);
		}

		public void SetKeys(ILocalColumnReference primaryKeyColumnId, IEnumerable<ILocalColumnReference> additionalKeys)
		{
			_state.SetKeys(primaryKeyColumnId, additionalKeys);
		}

		public ILocalColumnReference PrimaryKeyColumnReference => _state.PrimaryKeyColumnReference;
		public IEnumerable<ILocalColumnReference> AdditionalKeyReferences => _state.AdditionalKeyColumnReferences;

		public virtual PipelineReportingType DefaultReportingType => PipelineReportingType.Regular;

		public void RemoveKey(ColumnId key)
		{
			_state.RemoveAdditionalKey(key);
		}

		/// <summary>
		/// Base loaders claim no data source; derived types may override this.
		/// </summary>
		public virtual bool IsPrimaryDataSource(IConfiguredDataSource dataSource)
		{
			return false;
		}

		public ILoaderState State => _state;

		/// <summary>
		/// Resolves the subclass's PipelineReferences through ResolveValid on each enumeration.
		/// </summary>
		public IEnumerable<IPipeline> Dependencies => PipelineReferences.ResolveValid();
	}
}
