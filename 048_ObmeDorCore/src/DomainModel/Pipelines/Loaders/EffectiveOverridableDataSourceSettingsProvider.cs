/*
 * Computes a data source's effective settings. It starts from the data source's overridable base
 * settings, applies each overridable entry from the supplied overrides on top, and wraps the
 * result in DataSourceEffectiveSettings.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	[SingleInstance( As = new[] { typeof( IEffectiveOverridableDataSourceSettingsProvider ) } )]
	public class EffectiveOverridableDataSourceSettingsProvider : IEffectiveOverridableDataSourceSettingsProvider
	{
		public DataSourceEffectiveSettings GetOverrideSettingsForDataSource( IConfiguredDataSource dataSource, IDataSourceSettingOverrides dataSourceSettingsOverride, CancellationToken cancellationToken )
		{
			// Get setting effective sources for the supplier.

			// Get all of the base settings.
			IDataSourceSettingOverrides effectiveDataSourceSettings = dataSource.GetOverridableSettings( dataSource.Settings.Settings, cancellationToken );

			// To them, we need to apply the overrides.
			dataSource.GetOverridableSettings( dataSourceSettingsOverride.Settings, cancellationToken )
					  .Settings.ForEach( setting => { effectiveDataSourceSettings = effectiveDataSourceSettings.ChangeSetting( setting ); } );

			return new DataSourceEffectiveSettings( settings: effectiveDataSourceSettings.Settings );
		}
	}
}
