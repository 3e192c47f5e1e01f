/*
 * Turns a loader's runtime type into a call to exactly one of several caller-supplied handlers.
 * Match returns the handler's result and Switch runs an action. Each IPipeline overload calls the
 * matching ILoader overload on pipeline.Loader. The chosen handler then receives the same pipeline
 * wrapped in a Pipeline<T> typed for that loader kind. Cases are tested top to bottom and the
 * first interface that fits wins. A null loader or an unlisted kind throws
 * ArgumentOutOfRangeException, because type patterns never match null.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public static class LoaderExtensions
	{
		[Pure]
		public static T Match<T>(
			this IPipeline pipeline,
			[InstantHandle] Func<IPipeline<IFromDataSourceTableLoader>, T> dataSourceTableLoader,
			[InstantHandle] Func<IPipeline<IFromDataSourceQueryLoader>, T> dataSourceQueryLoader,
			[InstantHandle] Func<IPipeline<IFromDateSettingsLoader>, T> dateSettingsLoader,
			[InstantHandle] Func<IPipeline<IFromDataEntryLoader>, T> dataEntryLoader,
			[InstantHandle] Func<IPipeline<IFromPipelineLoader>, T> pipelineLoader,
			[InstantHandle] Func<IPipeline<IFromWarehouseQueryLoader>, T> warehouseQueryLoader)
		{
			// The lambda's own argument, the already-cast loader, is ignored. The branch instead
			// wraps the original pipeline, relying on Match having picked the branch from that
			// pipeline's Loader type.
			return pipeline.Loader.Match(
				_ => dataSourceTableLoader(new Pipeline<IFromDataSourceTableLoader>(pipeline)),
				_ => dataSourceQueryLoader(new Pipeline<IFromDataSourceQueryLoader>(pipeline)),
				_ => dateSettingsLoader(new Pipeline<IFromDateSettingsLoader>(pipeline)),
				_ => dataEntryLoader(new Pipeline<IFromDataEntryLoader>(pipeline)),
				_ => pipelineLoader(new Pipeline<IFromPipelineLoader>(pipeline)),
				_ => warehouseQueryLoader(new Pipeline<IFromWarehouseQueryLoader>(pipeline)));
		}

		[Pure]
		public static T Match<T>(
			this ILoader loader,
			[InstantHandle] Func<IFromDataSourceTableLoader, T> dataSourceTableLoader,
			[InstantHandle] Func<IFromDataSourceQueryLoader, T> dataSourceQueryLoader,
			[InstantHandle] Func<IFromDateSettingsLoader, T> dateSettingsLoader,
			[InstantHandle] Func<IFromDataEntryLoader, T> dataEntryLoader,
			[InstantHandle] Func<IFromPipelineLoader, T> pipelineLoader,
			[InstantHandle] Func<IFromWarehouseQueryLoader, T> warehouseQueryLoader)
		{
			// The order of these cases decides the branch for a loader that implements more than
			// one of the interfaces.
			switch (loader)
			{
				case IFromDataSourceTableLoader fromDataSourceTable:
					return dataSourceTableLoader(fromDataSourceTable);

				case IFromDataSourceQueryLoader fromDataSourceQuery:
					return dataSourceQueryLoader(fromDataSourceQuery);

				case IFromDateSettingsLoader dateSetting:
					return dateSettingsLoader(dateSetting);

				case IFromDataEntryLoader fromDataEntry:
					return dataEntryLoader(fromDataEntry);

				case IFromPipelineLoader fromPipeline:
					return pipelineLoader(fromPipeline);

				case IFromWarehouseQueryLoader fromWarehouseQuery:
					return warehouseQueryLoader(fromWarehouseQuery);

				default:
					// Also reached when loader is null, so callers see ArgumentOutOfRangeException
					// rather than NullReferenceException.
					throw new ArgumentOutOfRangeException(nameof(loader));
			}
		}

		/// <summary>
		/// Works like the pipeline Match above but runs actions and returns nothing, with the same
		/// case order and exceptions.
		/// </summary>
		public static void Switch(
			this IPipeline pipeline,
			[InstantHandle] Action<IPipeline<IFromDataSourceTableLoader>> dataSourceTableLoader,
			[InstantHandle] Action<IPipeline<IFromDataSourceQueryLoader>> dataSourceQueryLoader,
			[InstantHandle] Action<IPipeline<IFromDateSettingsLoader>> dateSettingsLoader,
			[InstantHandle] Action<IPipeline<IFromDataEntryLoader>> dataEntryLoader,
			[InstantHandle] Action<IPipeline<IFromPipelineLoader>> pipelineLoader,
			[InstantHandle] Action<IPipeline<IFromWarehouseQueryLoader>> warehouseQueryLoader)
		{
			pipeline.Loader.Switch(
				_ => dataSourceTableLoader(new Pipeline<IFromDataSourceTableLoader>(pipeline)),
				_ => dataSourceQueryLoader(new Pipeline<IFromDataSourceQueryLoader>(pipeline)),
				_ => dateSettingsLoader(new Pipeline<IFromDateSettingsLoader>(pipeline)),
				_ => dataEntryLoader(new Pipeline<IFromDataEntryLoader>(pipeline)),
				_ => pipelineLoader(new Pipeline<IFromPipelineLoader>(pipeline)),
				_ => warehouseQueryLoader(new Pipeline<IFromWarehouseQueryLoader>(pipeline)));
		}

		public static void Switch(
			this ILoader loader,
			[InstantHandle] Action<IFromDataSourceTableLoader> dataSourceTableLoader,
			[InstantHandle] Action<IFromDataSourceQueryLoader> dataSourceQueryLoader,
			[InstantHandle] Action<IFromDateSettingsLoader> dateSettingsLoader,
			[InstantHandle] Action<IFromDataEntryLoader> dataEntryLoader,
			[InstantHandle] Action<IFromPipelineLoader> pipelineLoader,
			[InstantHandle] Action<IFromWarehouseQueryLoader> warehouseQueryLoader)
		{
			// The case order matches the Match overload, so both routes send a given loader to the
			// same kind of handler.
			switch (loader)
			{
				case IFromDataSourceTableLoader fromDataSourceTable:
					dataSourceTableLoader(fromDataSourceTable);
					break;

				case IFromDataSourceQueryLoader fromDataSourceQuery:
					dataSourceQueryLoader(fromDataSourceQuery);
					break;

				case IFromDateSettingsLoader dateSetting:
					dateSettingsLoader(dateSetting);
					break;

				case IFromDataEntryLoader fromDataEntry:
					dataEntryLoader(fromDataEntry);
					break;

				case IFromPipelineLoader fromPipeline:
					pipelineLoader(fromPipeline);
					break;

				case IFromWarehouseQueryLoader fromWarehouseQuery:
					warehouseQueryLoader(fromWarehouseQuery);
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(loader));
			}
		}

		/// <summary>
		/// A narrower dispatch for loaders that support column selection: only the table and
		/// pipeline kinds are expected here.
		/// </summary>
		[Pure]
		public static T Match<T>(
			this IPipeline<ILoaderWithColumnSelection> pipeline,
			[InstantHandle] Func<IPipeline<IFromDataSourceTableLoader>, T> dataSourceTableLoader,
			[InstantHandle] Func<IPipeline<IFromPipelineLoader>, T> pipelineLoader)
		{
			// pipeline.Loader is typed ILoaderWithColumnSelection and two handlers are passed, so
			// this calls the two-way overload below, not the six-way one.
			return pipeline.Loader.Match(
				_ => dataSourceTableLoader(new Pipeline<IFromDataSourceTableLoader>(pipeline)),
				_ => pipelineLoader(new Pipeline<IFromPipelineLoader>(pipeline)));
		}

		[Pure]
		public static T Match<T>(
			this ILoaderWithColumnSelection loader,
			[InstantHandle] Func<IFromDataSourceTableLoader, T> dataSourceTableLoader,
			[InstantHandle] Func<IFromPipelineLoader, T> pipelineLoader)
		{
			switch (loader)
			{
				case IFromDataSourceTableLoader fromDataSourceTable:
					return dataSourceTableLoader(fromDataSourceTable);

				case IFromPipelineLoader fromPipeline:
					return pipelineLoader(fromPipeline);

				// Reached by a column-selection loader that is neither of the two kinds, or by
				// null.
				default:
					throw new ArgumentOutOfRangeException(nameof(loader));
			}
		}

		/// <summary>
		/// The action counterpart of the two-way pipeline Match, delegating to the two-way loader
		/// Switch below.
		/// </summary>
		public static void Switch(
			this IPipeline<ILoaderWithColumnSelection> pipeline,
			[InstantHandle] Action<IPipeline<IFromDataSourceTableLoader>> dataSourceTableLoader,
			[InstantHandle] Action<IPipeline<IFromPipelineLoader>> pipelineLoader)
		{
			pipeline.Loader.Switch(
				_ => dataSourceTableLoader(new Pipeline<IFromDataSourceTableLoader>(pipeline)),
				_ => pipelineLoader(new Pipeline<IFromPipelineLoader>(pipeline)));
		}

		public static void Switch(
			this ILoaderWithColumnSelection loader,
			[InstantHandle] Action<IFromDataSourceTableLoader> dataSourceTableLoader,
			[InstantHandle] Action<IFromPipelineLoader> pipelineLoader)
		{
			switch (loader)
			{
				case IFromDataSourceTableLoader fromDataSourceTable:
					dataSourceTableLoader(fromDataSourceTable);
					break;

				case IFromPipelineLoader fromPipeline:
					pipelineLoader(fromPipeline);
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(loader));
			}
		}

		/// <summary>
		/// Tells table loaders from query loaders among data-source loaders. No pipeline-typed
		/// variant is provided for this split.
		/// </summary>
		[Pure]
		public static T Match<T>(
			this IFromDataSourceLoader loader,
			[InstantHandle] Func<IFromDataSourceTableLoader, T> table,
			[InstantHandle] Func<IFromDataSourceQueryLoader, T> query)
		{
			switch (loader)
			{
				case IFromDataSourceTableLoader tableLoader:
					return table(tableLoader);

				case IFromDataSourceQueryLoader queryLoader:
					return query(queryLoader);

				default:
					throw new ArgumentOutOfRangeException(nameof(loader));
			}
		}
	}
}
