/*
 * Builds the single Analysis Services data source for a published model. Its id and name come from
 * the identifiers generator, and its connection details and impersonation come from the warehouse
 * connection info. It also carries annotations that record which model created it, the cube format
 * version, merged processing timestamps, a roles summary and the published model version. The
 * annotations come from an iterator, so the timestamp merger, the converter and the roles summary
 * generator only run when Generate materialises the sequence.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.JsonSerialization;
using ObmeDor.Core;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Serialization;
using ObmeDor.Serialization.Converters;
using GarmeFen.Core.Resources;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    using DataSource = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.DataSource;

	[SingleInstance(As = new[] { typeof(IDataSourceGenerator) })]
	class DataSourceGenerator : IDataSourceGenerator
	{
		// Supplies the constant data source id and name.
		private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;
		// Turns the model security into the summary that is serialised into the roles annotation.
		private readonly IRolesSummaryGenerator _rolesSummaryGenerator;
		private readonly ICubeLastProcessedTimestampsConverter _cubeLastProcessedTimestampsConverter;
		// Merges the last-processed timestamps with the accumulated updates before they are
		// converted and serialised.
		private readonly ICubeLastProcessedTimestampMerger _timestampMerger;

		/// <summary> Construct a DataSourceGenerator. </summary>
		/// <param name="identifiersGenerator">The Cube identifiers generator.</param>
		public DataSourceGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator, IRolesSummaryGenerator rolesSummaryGenerator, ICubeLastProcessedTimestampsConverter cubeLastProcessedTimestampsConverter, ICubeLastProcessedTimestampMerger timestampMerger)
		{
			this._identifiersGenerator = identifiersGenerator;
			this._rolesSummaryGenerator = rolesSummaryGenerator;
			_cubeLastProcessedTimestampsConverter = cubeLastProcessedTimestampsConverter;
			_timestampMerger = timestampMerger;
		}

		public DataSource Generate(IReadOnlyDatabaseOwner databaseOwner,
			IPublishedModelVersionProvider modelVersionProvider, 
			IWarehouseConnectionInfo warehouseConnectionInfo,
		    Core.Security.ModelSecurity security,
		    CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
		    AccumulatedUpdatedTimestamps updatedTimestamps)
		{
			// The sequence is lazy, so nothing in BuildAnnotations runs until ToArray is called in
			// the initializer below.
			var annotations = this.BuildAnnotations(databaseOwner, modelVersionProvider, security, cubeLastProcessedTimestamps, updatedTimestamps);
			// Timeout is an ISO 8601 duration of zero seconds. Id and Name both resolve to the
			// same constant string.
			var dataSource = new DataSource
								{
									Id = this._identifiersGenerator.GenerateDataSourceId(),
									Name = this._identifiersGenerator.GenerateDataSourceName(),
									Timeout = "PT0S",
									ImpersonationInfo = new DataSourceImpersonationInfo(warehouseConnectionInfo.GetImpersonationContext()),
									ConnectionString = warehouseConnectionInfo.AnalysisServicesConnectionString,
                                    ManagedProvider = warehouseConnectionInfo.AnalysisServicesManagedProvider,
									Annotations = annotations.ToArray(),
								};
			return dataSource;
		}

		// Yields annotations in a fixed order: created-by and published-by (both set to the
		// database owner id), cube version, latest created times, roles, and published version.
		// Without roles there are five annotations; with roles there are six.
		private IEnumerable<Annotation> BuildAnnotations(IReadOnlyDatabaseOwner databaseOwner,
			IPublishedModelVersionProvider modelVersionProvider, 
			Core.Security.ModelSecurity security,
		    CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
		    AccumulatedUpdatedTimestamps updatedTimestamps)
		{
			yield return new Annotation
							{
								Name = AnnotationNames.PelvazoCreatedByModelAnnotation,
								Value = new AnnotationValue
											{
												StringValue = databaseOwner.Id.ToString()
											}
							};
			yield return new Annotation
							{
								Name = "PelvazoPublishedByModel",
								Value = new AnnotationValue
											{
												StringValue = databaseOwner.Id.ToString()
											}
							};
			yield return new Annotation
							{
								Name = "Pelvazo.AnalysisServicesCubeVersion",
								Value = new AnnotationValue
											{
												StringValue = AnalysisServicesCubeVersions.LatestVersion.ToString()
											}
							};
			// The merged timestamps are converted to their serialisation model and then written as
			// JSON, so readers of this annotation see the merged state rather than the raw input.
			yield return new Annotation 
							{ 
								Name = "Pelvazo.LatestCreatedTimes",
								Value = new AnnotationValue
								{
									StringValue = _cubeLastProcessedTimestampsConverter.ToSerializationModel(_timestampMerger.MergeTimestamps(cubeLastProcessedTimestamps, updatedTimestamps)).PelvazoToCleanJson()
								}
							};
			// The roles annotation is left out entirely when the model security has no roles.
			if (security.Roles.Any())
			{
				yield return new Annotation
				{
					Name = AnnotationNames.RolesAnnotationName,
					Value = new AnnotationValue
					{
						StringValue = this._rolesSummaryGenerator.Generate(security).PelvazoToCleanJson()
					}
				};
			}

			// The published model version is written with the "O" format specifier.
			yield return new Annotation
							{
								Name = AnnotationNames.PublishedVersionAnnotationName,
								Value = new AnnotationValue
											{
												StringValue = modelVersionProvider.PublishedModelVersion.ToString("O")
											}
							};
		}
	}
}
