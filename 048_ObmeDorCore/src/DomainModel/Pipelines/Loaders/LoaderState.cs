/*
 * Holds the shared data a loader works on: a DataInfo object, one primary key reference and a
 * mutable list of additional key references. Loader reads and changes keys only through these
 * methods. Reads of the additional keys return a fresh copy, so outside code can change the list
 * only through the add, remove, clear and set methods.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public abstract class LoaderState : ILoaderState
	{
		private readonly List<ILocalColumnReference> _additionalKeys = new List<ILocalColumnReference>();

		public IStepDataInfo DataInfo { get; set; } = new StepDataInfo();

		protected LoaderState()
		{
		}

		protected LoaderState(IStepDataInfo dataInfo, ILocalColumnReference primaryKeyColumnReference, IEnumerable<ILocalColumnReference> additionalKeys)
		{
			DataInfo = dataInfo;
			// Copies the passed sequence, so later changes to the caller's collection do not reach
			// this state. A null sequence throws here.
			_additionalKeys = additionalKeys.ToList();
			PrimaryKeyColumnReference = primaryKeyColumnReference;
		}

		/// <summary>
		/// A new list is made on every access, so callers cannot change _additionalKeys through the
		/// result.
		/// </summary>
		public IReadOnlyList<ILocalColumnReference> AdditionalKeyColumnReferences => _additionalKeys.ToList();

		public ILocalColumnReference PrimaryKeyColumnReference { get; private set; }

		public void ClearKeys()
		{
			_additionalKeys.Clear();
			PrimaryKeyColumnReference = null;
		}

		public void AddAdditionalKey(ILocalColumnReference key)
		{
			// No duplicate check is made; a repeated key stays twice in the list but shows once in
			// Loader.Keys because of Distinct.
			_additionalKeys.Add(key);
		}

		public void RemoveAdditionalKey(ColumnId key)
		{
			// Removes every entry whose ColumnId equals key when compared as TypedString; the
			// primary key is never touched here.
			_additionalKeys.RemoveAll(k => (TypedString)k.ColumnId == (TypedString)key);
		}

		public void SetKeys(ILocalColumnReference primaryKeyColumnReference, IEnumerable<ILocalColumnReference> additionalKeys)
		{
			// Validation happens before any change, so a rejected call leaves both the primary and
			// additional keys as they were. ClearKeys is the only way to set the primary key to
			// null.
			if (primaryKeyColumnReference == null || (TypedString)primaryKeyColumnReference.ColumnId == null)
			{
				throw new System.ArgumentNullException(
					nameof(primaryKeyColumnReference),
					"Cannot set primary key with additional keys to null");
			}

			_additionalKeys.Init(additionalKeys);
			PrimaryKeyColumnReference = primaryKeyColumnReference;
		}
	}
}
