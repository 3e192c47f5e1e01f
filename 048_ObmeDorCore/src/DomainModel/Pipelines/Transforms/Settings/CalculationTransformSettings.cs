/*
 * Holds the calculation settings of a transform, one entry per column, in a
 * ColumnSettingsCollection keyed by ColumnId. Callers read, add and remove entries by column id,
 * and all changes go to that one collection.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class CalculationTransformSettings : IWarehouseTransformSettings
	{
		private readonly ColumnSettingsCollection<ICalculationSettings> _settings;

		public CalculationTransformSettings()
		{
			_settings = new ColumnSettingsCollection<ICalculationSettings>();
		}

		public CalculationTransformSettings(IEnumerable<ICalculationSettings> calculationSettings)
		{
			_settings = new ColumnSettingsCollection<ICalculationSettings>(calculationSettings);
		}

		/// <summary>
		/// Returns the backing collection itself as a read-only list, so it reflects later
		/// AddSettings and RemoveSettings calls.
		/// </summary>
		public IReadOnlyList<ICalculationSettings> ColumnSettings => _settings;

		/// <summary>
		/// The lookup by column id is left to the collection's Get.
		/// </summary>
		public ICalculationSettings GetColumnSettings(ColumnId columnId)
		{
			return _settings.Get(columnId);
		}

		public void AddSettings(ICalculationSettings settings)
		{
			_settings.Add(settings);
		}

		public void RemoveSettings(ColumnId columnId)
		{
			_settings.Remove(columnId);
		}
	}
}
