/*
 * Edits the column mapping settings that a mapping step exposes, handling one column's entry at a
 * time.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Workers
{
	internal class ColumnMappingTransformWorker
	{
		private readonly ColumnMappingTransformSettings _settings;

		public ColumnMappingTransformWorker(IMappingStepBase step)
		{
			// The settings object is read once here, so later SetMapping calls edit whatever it
			// holds.
			_settings = step.MappingSettings;
		}

		public void SetMapping(ColumnId columnId, MappingColumnSettings? mapping)
		{
			// Removing the old entry first means SetMapping replaces a column's mapping rather
			// than adding a second one; a null mapping only removes.
			MappingColumnSettings? existingMapping = _settings.GetColumnSettings(columnId);

			if (existingMapping != null)
			{
				_settings.RemoveSettings(existingMapping);
			}

			if (mapping != null)
			{
				_settings.AddSettings(mapping);
			}
		}
	}
}
