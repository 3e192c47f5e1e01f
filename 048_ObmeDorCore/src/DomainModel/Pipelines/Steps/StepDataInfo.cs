/*
 * Holds a step's per-column data info in a dictionary keyed by ColumnId and takes a lock on that
 * dictionary for every lookup, change, clear and snapshot. Unknown columns read as null, and
 * assigning null through the indexer removes the entry instead of storing it.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	public class StepDataInfo : IStepDataInfo
	{
		/// <summary>
		/// This dictionary is also the lock object for all access.
		/// </summary>
		private readonly Dictionary<ColumnId, ColumnDataInfo> _columnDataInfo = new Dictionary<ColumnId, ColumnDataInfo>();
		
		/// <summary>
		/// This view is a copy taken under the lock.
		/// </summary>
		public IReadOnlyDictionary<ColumnId, ColumnDataInfo> AllColumnsDataInfo
		{
			get
			{
				lock (_columnDataInfo)
					return new Dictionary<ColumnId, ColumnDataInfo>(_columnDataInfo);
			}
		}

		public StepDataInfo()
		{
		}

		public StepDataInfo(IEnumerable<KeyValuePair<ColumnId, ColumnDataInfo>> columnDataInfo)
		{
			_columnDataInfo.AddRange(columnDataInfo);
		}

		/// <summary>
		/// Reads and writes both go through the locked helpers below.
		/// </summary>
		public ColumnDataInfo this[ColumnId columnId]
		{
			get => GetDataInfo(columnId);
			set => SetDataInfo(columnId, value);
		}

		public void Clear()
		{
			lock (_columnDataInfo)
				_columnDataInfo.Clear();
		}

		/*
			Lock only protects lookups, not reads or modifications of the data itself.
		 */
		private ColumnDataInfo? GetDataInfo(ColumnId columnId)
		{
			lock (_columnDataInfo)
				return _columnDataInfo.Get(columnId);
		}

		private void SetDataInfo(ColumnId columnId, ColumnDataInfo? value)
		{
			lock (_columnDataInfo)
			{
				// Because null means removal, assigning the result of reading an unknown column
				// leaves no entry rather than a null value.
				if (value == null)
				{
					_columnDataInfo.Remove(columnId);

					return;
				}

				_columnDataInfo[columnId] = value;
			}
		}
	}
}
