/*
 * Turns ProcessOptions into one delimited line of readable notes for a process run. Three lazy
 * helpers yield text for the warehouse, cube and maintenance settings. Format concatenates them in
 * that order and joins them with CalendarText.MinorDelimiter. Mostly only departures from a full
 * run are listed, such as materialization being off, not all data sources being picked, or a cube
 * backup being on.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Processing
{
	[SingleInstance( As = new[] { typeof( IProcessOptionsSummaryFormatter ) } )]
	public class ProcessOptionsSummaryFormatter : IProcessOptionsSummaryFormatter
	{
		public ProcessOptionsSummaryFormatter( IIsInCloudSetting isInCloud )
		{
			_isInCloud = isInCloud;
		}

		public string Format( ProcessOptions options )
		{
			// With the warehouse off, the cube on and offline, and maintenance on, the result is
			// the NoWarehouse, ProcessCubeOffline and WarehouseMaintenance texts in that order.
			return GetProcessOptionText( options ).Join( CalendarText.MinorDelimiter );
		}

		private IEnumerable<string> GetProcessOptionText( ProcessOptions options )
		{
			IEnumerable<string> warehouse = GetProcessWarehouseSummary( options );
			IEnumerable<string> cube = GetProcessCubeSummary( options );
			IEnumerable<string> maintenance = GetMaintenanceSummary( options );
			return warehouse.Concat( cube ).Concat( maintenance );
		}

		private static IEnumerable<string> GetProcessWarehouseSummary( ProcessOptions options )
		{
			if ( options.ProcessWarehouse )
			{
				// SkipPreviouslyMigratedPipelines is reported only when MigrateSourceData is on.
				// With it off, UseStagedData is shown instead and the skip flag is ignored.
				if ( !options.MigrateSourceData )
				{
					yield return ProcessText.UseStagedData;
				}
				else if ( options.SkipPreviouslyMigratedPipelines )
				{
					yield return ProcessText.SkipPreviouslyMigratedPipelines;
				}

				if ( !options.MaterializeResult )
				{
					yield return ProcessText.NoPipelineMaterialization;
				}

				if ( options.ExcludeDependencies )
				{
					yield return ProcessText.ExcludeDependencies;
				}

				// Load types other than FullRefresh and Quick add no text.
				if ( options.ProcessDataLoadType == ProcessDataLoadType.FullRefresh )
				{
					yield return ProcessText.FullRefresh;
				}
				else if ( options.ProcessDataLoadType == ProcessDataLoadType.Quick )
				{
					yield return ProcessText.QuickIncremental;
				}

				if ( !options.AllDataSourcesSelected )
				{
					// The count is passed alongside both texts so that either the one-item form or
					// the formatted count form can be chosen.
					yield return ProcessText.OneDataSource.OrPlural( ProcessText.XDataSources.FormatWith( options.SelectedDataSources.Count ), options.SelectedDataSources.Count );
				}

				if ( !options.AllPipelinesSelected )
				{
					yield return ProcessText.OnePipeline.OrPlural( ProcessText.XPipelines.FormatWith( options.SelectedPipelines.Count ), options.SelectedPipelines.Count );
				}

				if ( !options.AllDataScriptsSelected )
				{
					yield return ProcessText.OneDatabaseScript.OrPlural( ProcessText.XDatabaseScripts.FormatWith( options.SelectedDataScripts.Count ), options.SelectedDataScripts.Count );
				}
			}
			else
			{
				yield return ProcessText.NoWarehouse;
			}
		}

		private IEnumerable<string> GetProcessCubeSummary( ProcessOptions options )
		{
			if ( options.ProcessCube )
			{
				if ( options.ProcessCubeOffline )
				{
					yield return ProcessText.ProcessCubeOffline;
				}

				// A backup is not reported when running in the cloud. The setting is read on each
				// call, not at construction.
				if ( options.BackupCube && !_isInCloud.Value )
				{
					yield return ProcessText.BackupCube;
				}
			}
			else
			{
				yield return ProcessText.NoCube;
			}
		}

		private static IEnumerable<string> GetMaintenanceSummary( ProcessOptions options )
		{
			// Reported whether or not the warehouse itself is processed.
			if ( options.RunWarehouseMaintenance )
			{
				yield return ProcessText.WarehouseMaintenance;
			}
		}

		private readonly IIsInCloudSetting _isInCloud;
	}
}
