/*
 * Reads the characters a configured data source does not allow in identifiers and caches the
 * result per data source id for the lifetime scope. GetInvalidIdentifierCharacters finds or starts
 * a read. ReadInvalidCharacters converts the settings, calls the client and converts the JSON
 * reply. Dispose cancels any reads still running.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsNav.Api.Metadata;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;
#nullable disable

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
	[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsNavInvalidIdentifierCharactersProvider) })]
	public class CachingInvalidIdentifierCharactersProvider : IDynamicsNavInvalidIdentifierCharactersProvider, IDisposable
	{
		private readonly IDynamicsNavInvalidIdentifierCharactersClient _dataSourceClient;
		private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
		private readonly IInvalidIdentifierCharactersConverter _invalidIdentifierCharactersConverter;
		private readonly CancellationTokenSource _cancellationTokenSource;
		// One entry per data source id, never removed. Only the stored Lazy has its Value read, so
		// concurrent callers for the same id share one read even if GetOrAdd builds more than one
		// wrapper.
		private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<DynamicsNavInvalidIdentifierCharacters>>> _cache; 

		public CachingInvalidIdentifierCharactersProvider(
			IDynamicsNavInvalidIdentifierCharactersClient dataSourceClient,
			IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
			IInvalidIdentifierCharactersConverter invalidIdentifierCharactersConverter)
		{
			_dataSourceClient = dataSourceClient;
			_dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            _invalidIdentifierCharactersConverter = invalidIdentifierCharactersConverter;
			_cancellationTokenSource = new CancellationTokenSource();
			_cache = new ConcurrentDictionary<DomainObjectId, Lazy<Task<DynamicsNavInvalidIdentifierCharacters>>>();
		}
		
		public Task<DynamicsNavInvalidIdentifierCharacters> GetInvalidIdentifierCharacters(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
		{
			// The caller's token goes only to SoftCancel on the shared task and not into the read
			// itself, so one caller cancelling does not stop the read that other callers await.
			return _cache.GetOrAdd(dataSource.Id, _ => new Lazy<Task<DynamicsNavInvalidIdentifierCharacters>>(() => ReadInvalidCharacters(dataSource)))
				.Value.SoftCancel(cancellationToken);
		}

		private async Task<DynamicsNavInvalidIdentifierCharacters> ReadInvalidCharacters(IConfiguredDataSource dataSource)
		{
			var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

			var charactersJson =
				await _dataSourceClient.GetInvalidIdentifierCharacters(
					dataSource,
					dataSourceSettingsDto,
					proxyTimeout: TimeSpan.FromMinutes(60),
					cancellationToken: _cancellationTokenSource.Token).ConfigureAwait(false);

			return _invalidIdentifierCharactersConverter.FromSerializationModel(charactersJson);
		}

		public void Dispose()
		{
			_cancellationTokenSource.Cancel();
			_cancellationTokenSource.Dispose();
		}
	}
}
