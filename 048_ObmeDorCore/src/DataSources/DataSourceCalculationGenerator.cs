/*
 * Routes calculation generation to the first registered generator whose AppliesTo equals a data
 * source package id. Both public methods share one lookup and return empty sequences when no
 * generator matches, so callers never receive null.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DataSources {
	public class DataSourceCalculationGenerator : IDataSourceCalculationGenerator {
		private readonly IReadOnlyCollection<IGeneratesPelvazoCalculations> _generatesPelvazoCalculations;

		public DataSourceCalculationGenerator ( IEnumerable<IGeneratesPelvazoCalculations> generatesPelvazoCalculations ) {
			// Copies the injected sequence into a list once, so each lookup scans the same
			// generators rather than re-enumerating the source.
			_generatesPelvazoCalculations = generatesPelvazoCalculations.ToList();
		}

		public IEnumerable<VirtualTableId> CalculationGenerationTargets ( DataSourcePackageId dataSource ) => GetGenerator(dataSource)?.CalculationGenerationTargets ?? Enumerable.Empty<VirtualTableId>();

		public IEnumerable<ILoaderSumMember> GeneratePelvazoCalculations ( IWarehouseCommandExecutor commandExecutor, IPipeline<IFromDataSourceTableLoader> pipeline, System.Threading.CancellationToken cancellationToken ) {
			var loader = pipeline.Loader;
			// Returns nothing for loaders without a primary source table or with an invalid data
			// source, and does so before Resolve is called.
			if (loader.PrimarySourceTable == null || !loader.DataSource.IsValid)
				return Enumerable.Empty<ILoaderSumMember>();
			var dataSource = loader.DataSource.Resolve();
			return GetGenerator(dataSource.PackageId)?.GeneratePelvazoCalculations(commandExecutor, pipeline, cancellationToken) ?? Enumerable.Empty<ILoaderSumMember>();
		}

		/// <summary>
		/// When several generators share a package id, only the first in registration order is
		/// used; null means none apply.
		/// </summary>
		private IGeneratesPelvazoCalculations GetGenerator (DataSourcePackageId dataSource ) => _generatesPelvazoCalculations.FirstOrDefault(c => c.AppliesTo == dataSource );
	}
}
