/*
 * Registers mappings for a detected relationship in two stages. The data-supplier adder always
 * runs first. Then at most one package-specific adder runs, chosen by the data source's package
 * id. If no adder claims that package, only the first stage happens.
 */
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Threading.Tasks;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.Source {

	internal class AddsCustomSourceRelationshipMappings : IAddsCustomSourceRelationshipMappings {

		private readonly IDataSupplierSourceRelationshipMappingsAdder _relationshipMappingsForDataSuppliersAdder;
		private readonly IReadOnlyCollection<IAddsSourceRelationshipMappingsForModelUpdatingDataSources> _dataSourceRelationshipMappingAdders;

		public AddsCustomSourceRelationshipMappings(IDataSupplierSourceRelationshipMappingsAdder dataSupplierMappingsAdder, IEnumerable<IAddsSourceRelationshipMappingsForModelUpdatingDataSources> dataSourceRelationshipMappingAdders) {
			_relationshipMappingsForDataSuppliersAdder = dataSupplierMappingsAdder;
			// Copied to a list once so the injected sequence is not enumerated again on every
			// call.
			_dataSourceRelationshipMappingAdders = dataSourceRelationshipMappingAdders.ToList();
		}

		public async Task AddMappings(IConfiguredDataSource dataSource, IDetectedRelationship relationship, CancellationToken cancellationToken) {
			_relationshipMappingsForDataSuppliersAdder.AddMappings(relationship);
			await AddSmartDataSourceMappings(dataSource, relationship, cancellationToken).ConfigureAwait(false);
		}

		private async Task AddSmartDataSourceMappings(IConfiguredDataSource dataSource, IDetectedRelationship relationship, CancellationToken cancellationToken) {
			// The first adder whose AppliesTo contains the package id wins; later adders that also
			// match are skipped.
			var adder = _dataSourceRelationshipMappingAdders.FirstOrDefault(a => a.AppliesTo.Contains(dataSource.PackageId));

			if (adder != null) {
				await adder.AddMappings(dataSource, relationship, cancellationToken).ConfigureAwait(false);
			}
		}

	}

}
