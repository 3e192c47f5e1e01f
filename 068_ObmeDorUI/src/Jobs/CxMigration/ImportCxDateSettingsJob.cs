/*
 * Passes the date dimension settings held by a cube settings loading job to a date settings
 * importer. Failures, including missing settings, are logged as warnings and stored in Exception
 * instead of being rethrown; this marks the job as in error, and its behaviour on error is Fail.
 */
using System;
using System.Threading;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper.CxMigration;

namespace ObmeDor.UI.Jobs.CxMigration
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class ImportCxDateSettingsJob : Job, IImportCxDateSettingsJob
	{
		readonly LoadCubeSettingsJob loadCubeSettingsJob;
		readonly ICxDateSettingsImporter dateSettingsImporter;

		public ImportCxDateSettingsJob(LoadCubeSettingsJob loadCubeSettingsJob,
			ICxDateSettingsImporter dateSettingsImporter)
		{
			this.loadCubeSettingsJob = loadCubeSettingsJob;
			this.dateSettingsImporter = dateSettingsImporter;
		}

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			try
			{
				// Relies on loadCubeSettingsJob having filled in CubeSettingsInformation
				// beforehand.
				var dateSettings = loadCubeSettingsJob.CubeSettingsInformation.DateDimensionSettings;
				if (dateSettings is null)
				{
					throw new InvalidOperationException(
						"Date settings were not found in the cube. Upgrade your date settings in Pelvazo CubeXpress.");
				}

				dateSettingsImporter.ImportDateSettings(dateSettings);
			}
			catch (Exception ex) when (!ex.AlwaysThrow())
			{
				logger.Warning(ex, "An error occurred whilst importing date settings from CubeXpress");
				Exception = ex;
			}
		}

		[CanBeNull]
		public Exception Exception { get; private set; }
		/// <summary>
		/// True whenever an exception was caught, including the one thrown for null settings.
		/// </summary>
		protected override bool IsInError => Exception != null;
		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
	}
}
