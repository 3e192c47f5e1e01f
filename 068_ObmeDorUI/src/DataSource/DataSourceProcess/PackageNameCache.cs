using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
	/// <summary>
	/// Shares one package name lookup per package id within a processing run. Lazy makes sure the
	/// factory runs only once even when GetOrAdd races, and a faulted task stays cached for the
	/// rest of the run.
	/// </summary>
	public class PackageNameCache : IDisposable
	{
		private readonly ConcurrentDictionary<DataSourcePackageId, Lazy<Task<DataSourcePackageName>>> cache;
		private readonly CancellationTokenSource cancellationTokenSource;

		public PackageNameCache(ConcurrentDictionary<DataSourcePackageId, Lazy<Task<DataSourcePackageName>>> cache, CancellationTokenSource cancellationTokenSource)
		{
			this.cache = cache;
			this.cancellationTokenSource = cancellationTokenSource;
		}

		public Task<DataSourcePackageName> GetOrAdd(DataSourcePackageId packageId, Func<DataSourcePackageId, CancellationToken, Task<DataSourcePackageName>> valueFactory)
		{
			// Every factory gets the cache's token, so disposing the cache cancels all pending
			// lookups.
			return cache.GetOrAdd(packageId, id => new Lazy<Task<DataSourcePackageName>>(() => valueFactory(id, cancellationTokenSource.Token))).Value;
		}

		public void Dispose()
		{
			cancellationTokenSource.Cancel();
			cancellationTokenSource.Dispose();
		}
	}

	public static class ProcessPackageNameCache
	{
		/// <summary>
		/// AsyncLocal keeps the cache with the current async flow, so concurrent runs each see
		/// their own cache and nested Begin calls restore the outer one.
		/// </summary>
		private static readonly AsyncLocal<PackageNameCache> Current = new();

		/// <summary>
		/// This is null outside a Begin scope.
		/// </summary>
		public static PackageNameCache Cache => Current.Value;

		[MustDisposeResource]
		public static IDisposable Begin()
		{
			var previous = Current.Value;
			var newCache = new PackageNameCache(new ConcurrentDictionary<DataSourcePackageId, Lazy<Task<DataSourcePackageName>>>(), new CancellationTokenSource());
			Current.Value = newCache;

			return Disposable.Create(() =>
			{
				// the order of operation is important here. First we will dispose the cancellation token which will cancel pending requests
				newCache.Dispose();
				// after we have attempted to dispose the cache we will revert back to the previous one
				Current.Value = previous;
			});
		}
	}
}
