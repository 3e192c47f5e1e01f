/*
 * Lists the pipeline-creation jobs run when a model is initialised for a SageX3 data source. The
 * legacy list adds optional jobs for the two tables that the dimension lookup updaters use as
 * targets.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
	public class SageX3ModelInitializationCreatePipelineJobsFactory
	{
		/// <summary>
		/// General factory, used here only for the optional legacy jobs.
		/// </summary>
		private readonly ICreateSourcePipelineJobFactory factory;

		private readonly ISageX3DataSourceSchema sageX3Schema;

		private readonly ISageX3CreatePipelineJobFactory sageX3CreatePipelineJobFactory;

		public SageX3ModelInitializationCreatePipelineJobsFactory(
			ICreateSourcePipelineJobFactory createSourcePipelineJobFactory,
			ISageX3DataSourceSchema sageX3Schema,
			ISageX3CreatePipelineJobFactory sageX3CreatePipelineJobFactory)
		{
			this.factory = createSourcePipelineJobFactory;
			this.sageX3Schema = sageX3Schema;
			this.sageX3CreatePipelineJobFactory = sageX3CreatePipelineJobFactory;
		}

		/// <summary>
		/// Jobs are produced lazily in a fixed order: texts to translate, local menus, then the
		/// dimensions pipeline.
		/// </summary>
		public IEnumerable<ICreatePipelineJob> CreateJobs(IConfiguredDataSource dataSource)
		{
			yield return sageX3CreatePipelineJobFactory.CreateSageX3PipelineJob(SageX3VirtualTableIdCreator.Create(sageX3Schema.TextsToTranslate.TableName), dataSource);
			yield return sageX3CreatePipelineJobFactory.CreateSageX3PipelineJob(SageX3VirtualTableIdCreator.Create(sageX3Schema.LocalMenus.TableName), dataSource);
			yield return sageX3CreatePipelineJobFactory.CreateSageX3DimensionsPipelineJob(dataSource);
		}

		/// <summary>
		/// Yields every job from CreateJobs first and then appends the legacy ones.
		/// </summary>
		public IEnumerable<ICreatePipelineJob> CreateLegacyJobs(IConfiguredDataSource dataSource)
		{
			foreach (var item in CreateJobs(dataSource))
			{
				yield return item;
			}

			// CPTANALIN and GACCENTRYA are the tables that the two lookup updaters search for;
			// these jobs are created through the optional-job factory method.
			yield return factory.CreateOptionalPipelineJob(SageX3VirtualTableIdCreator.Create("CPTANALIN"), dataSource);

			yield return factory.CreateOptionalPipelineJob(SageX3VirtualTableIdCreator.Create("GACCENTRYA"), dataSource);
		}
	}
}
