/*
 * Assembles the complete Analysis Services database definition for a model. It first builds cube
 * model dimensions from the pipelines that have dimension analytics enabled. Each of these is then
 * converted into its Analysis Services form, together with one data source view, one data source,
 * one cube, and a database permission and role for every security role. The server version decides
 * the compatibility level, and also whether dimensions may use large string stores. The database
 * id and name both come from the model's database name, while the human-readable display name is
 * kept separately in an annotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.AnalyticEngine.AnalysisServices.Serialization;
using ObmeDor.CubeModel;
using ObmeDor.CubeModelBuilders;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.CubeClient;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	internal class DatabaseGenerator : IDatabaseGenerator
	{
		private readonly IDataSourceViewGenerator _dataSourceViewGenerator;
		private readonly IDataSourceGenerator _dataSourceGenerator;
		/// <summary>
		/// Converts a cube model dimension into its Analysis Services form; this is distinct from
		/// the builder below.
		/// </summary>
		private readonly Dimensions.IDimensionGenerator _dimensionGenerator;
		private readonly ICubeGenerator _cubeGenerator;
		private readonly ICubeSecurityGenerator _cubeSecurityGenerator;
		/// <summary>
		/// Builds a cube model dimension from a model and one pipeline; its output is fed into the
		/// dimension generator above.
		/// </summary>
		private readonly CubeModelBuilders.IDimensionGenerator _dimensionCubeModelGenerator;
		/// <summary>
		/// Turns the model's last known collation into the collation name set on the database.
		/// </summary>
		private readonly ICollationNameGenerator _collationNameGenerator;

		public DatabaseGenerator(IDataSourceViewGenerator dataSourceViewGenerator,
								 IDataSourceGenerator dataSourceGenerator,
								 Dimensions.IDimensionGenerator dimensionGenerator,
								 ICubeGenerator cubeGenerator,
								 ICubeSecurityGenerator cubeSecurityGenerator,
                                 CubeModelBuilders.IDimensionGenerator dimensionCubeModelGenerator,
			                     ICollationNameGenerator collationNameGenerator)
		{
			_dataSourceViewGenerator = dataSourceViewGenerator;
			_dataSourceGenerator = dataSourceGenerator;
			_dimensionGenerator = dimensionGenerator;
			_cubeGenerator = cubeGenerator;
			_cubeSecurityGenerator = cubeSecurityGenerator;
			_dimensionCubeModelGenerator = dimensionCubeModelGenerator;
			_collationNameGenerator = collationNameGenerator;
		}

		public Database Generate(IReadOnlyModel model,
		                         IPublishedModelVersionProvider modelVersionProvider,
		                         Core.Security.ModelSecurity security,
		                         Version cubeServerVersion,
		                         CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
		                         AccumulatedUpdatedTimestamps updatedTimestamps, 
		                         Core.Analytics.ICubeConfiguration cubeConfiguration,
                                 IWarehouseConnectionInfo warehouseConnectionInfo)
		{
			// This is a lazy query, so the pipeline dimensions are only built when the Dimensions
			// property is materialised with ToArray.
			var dimensions = GenerateDimensions(model);

		    // The flag is passed to every dimension generation call, so it must be computed before
		    // the initializer runs.
		    var (compatibilityLevel, largeStringStoresSupported) = CompatibilityInfo(cubeServerVersion);

			// The initializer calls the data source view, data source, dimension, cube and
			// security generators in the order the properties appear. Each security role yields
			// exactly one database permission and one role.
			var database = new Database
				{
                    Id = model.Name.Database,
                    Name = model.Name.Database,
                    Collation = this._collationNameGenerator.GenerateName(((IReadOnlyDatabaseOwner)model).LastKnownCollation),
					DataSourceImpersonationInfo = CreateDataSourceImpersonationInfo(),
					DataSourceViews = new[] { this._dataSourceViewGenerator.Generate(model, warehouseConnectionInfo) },
					DataSources = new[] { this._dataSourceGenerator.Generate(model, modelVersionProvider, warehouseConnectionInfo, security, cubeLastProcessedTimestamps, updatedTimestamps) },
					Dimensions = dimensions.Select(d => this._dimensionGenerator.Generate(d, cubeConfiguration, largeStringStoresSupported)).ToArray(),
					Cubes = new[]
								{
									this._cubeGenerator.Generate(model, security, cubeConfiguration)
								},
					DatabasePermission =
						security.Roles.Select(_cubeSecurityGenerator.GenerateDatabasePermission).ToArray(),
					Roles = security.Roles.Select(_cubeSecurityGenerator.GenerateRole).ToArray(),
				    Annotations = new[] { CreatePelvazoDatabaseNameAnnotation(model.Name) },
				    CompatibilityLevel = compatibilityLevel
				};
			return database;
		}

	    /// <summary>
	    /// The annotation holds the display name in the default culture, because Id and Name use
	    /// only the database form of the model name.
	    /// </summary>
	    private static Annotation CreatePelvazoDatabaseNameAnnotation(IModelName modelName)
	    {
	        return new Annotation
	                   {
	                       Name = AnnotationNames.DatabaseNameAnnotationName,
	                       Value = new AnnotationValue {StringValue = modelName.Display.DefaultCultureValue}
	                   };
	    }

	    /// <summary>
	    /// Maps the server's major version to a compatibility level. For example, version 10.50
	    /// gives (0, false), while 11.0 or any later version gives (1100, true).
	    /// </summary>
	    private static (int compatibilityLevel, bool largeStringStoresSupported) CompatibilityInfo(Version cubeServerVersion)
		{
		    // This constant only feeds the branch for version 11 or later, so large string stores
		    // are reported as supported there.
		    const bool largeStringStoresSupported = true;
			if (cubeServerVersion.Major < 11)
			{
			    return (compatibilityLevel: 0, false);
			}
			return (compatibilityLevel: 1100, largeStringStoresSupported);
		}

		/// <summary>
		/// Only pipelines whose analytics have DimensionEnabled set produce a dimension, each built
		/// in the order that AllPipelines returns them.
		/// </summary>
		private IEnumerable<Dimension> GenerateDimensions(IReadOnlyModel model)
		{
			return model.AllPipelines
				.Where(p => p.Analytics.DimensionEnabled)
				.Select(p => this._dimensionCubeModelGenerator.Generate(model, p));
		}

		/// <summary>
		/// Returns a default-constructed impersonation info for the database itself, separate from
		/// the one the data source builds from the warehouse connection.
		/// </summary>
		private static DataSourceImpersonationInfo CreateDataSourceImpersonationInfo()
		{
			return new DataSourceImpersonationInfo();
		}
	}
}
