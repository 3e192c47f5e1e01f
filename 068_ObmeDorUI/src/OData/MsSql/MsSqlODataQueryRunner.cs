/*
 * Answers an OData collection query against SQL Server tables and returns the rows as EDM entity
 * objects, together with a SnapshottedTable describing them. Query first throws on a too-large
 * skip or returns an empty result for a bad request. QueryResult then picks a route: reuse the
 * caller's existing snapshot, query the source table directly when $top fits in one page, or
 * create a new snapshot and page over it. Direct queries bind parameters built from the filter,
 * while snapshot pages are plain SQL text. RunQuery is where SQL runs and rows become entity
 * objects, with column names mapped back to OData property names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.AspNet.OData;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Serilog;
using Serilog.Context;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using Pelvazo.Text;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
	[SingleInstance]
	public class MsSqlODataQueryRunner
	{
		/// <summary>
		/// Largest $skip that Query accepts; a null skip passes, because a lifted comparison with
		/// null is false.
		/// </summary>
		public static readonly long? RowLimit = 1100000;

		private ITableSnapshotter tableSnapshotter;
		private ODataQueryTimeoutSeconds timeout;
		private ILogger log;

		public MsSqlODataQueryRunner(ITableSnapshotter tableSnapshotter, ODataQueryTimeoutSeconds timeout, ILogger log)
		{
			this.tableSnapshotter = tableSnapshotter;
			this.timeout = timeout;
			this.log = log;
		}

		/// <summary>
		/// Only a skip over RowLimit throws. A non-positive $top, an entity outside the Warehouse
		/// namespace, or a table the caller may not read each yield an empty result instead. The
		/// entity type is resolved before the access check because the table name comes from it.
		/// </summary>
		public async Task<ODataQueryResult> Query(
			DbConnection sqlConnection,
			IEdmModelMapping mapping,
			IEdmCollectionType collectionType,
			ODataQuery queryOptions,
			int pageSize,
			Func<PipelineTableName, bool> allowedAccessToPipeline,
			UserId userId,
			[CanBeNull] string snapshotId)
		{
			if (queryOptions.Skip > RowLimit)
			{
				throw new ODataException("Maximum supported rows exceeded");
			}

			if (queryOptions.Top.HasValue && queryOptions.Top <= 0)
			{
				log.Information(
					"OData query ignored: asked for {TopCount} rows",
					queryOptions.Top);
				return EmptyResult(collectionType);
			}

			// The cast gives null for any type that is not an EdmEntityType, and that is treated
			// like a wrong namespace.
			var entityType = ODataHelper.GetEntityType(collectionType) as EdmEntityType;
			if ((entityType == null) || (entityType.Namespace != "Warehouse"))
			{
				log.Information(
					"OData query ignored: asked for invalid entity type {EntityType}",
					entityType?.FullTypeName());
				return EmptyResult(collectionType);
			}

			var tableName = TableName(entityType, mapping);
			if (!allowedAccessToPipeline(new PipelineTableName(tableName)))
			{
				log.Information(
					"OData query ignored: user doesn't have access to {TableName} table",
					tableName);
				return EmptyResult(collectionType);
			}

			return await QueryResult(sqlConnection, mapping, collectionType, entityType, queryOptions, pageSize, userId, snapshotId)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// An empty collection paired with a SnapshottedTable that has a null id and a RowCount of
		/// 0.
		/// </summary>
		private static ODataQueryResult EmptyResult(IEdmCollectionType collectionType)
		{
			return new ODataQueryResult(
				CreateResultCollection(collectionType),
				new SnapshottedTable());
		}

		/// <summary>
		/// With pageSize 100 and no usable snapshot, top 50 runs directly, while top 500 or no top
		/// at all goes to a new snapshot, since comparing a null Top is false. A snapshot id that
		/// is missing or belongs to another user also falls through to a new snapshot.
		/// </summary>
		private async Task<ODataQueryResult> QueryResult(
			DbConnection sqlConnection,
			IEdmModelMapping mapping,
			IEdmCollectionType collectionType,
			EdmEntityType entityType,
			ODataQuery queryOptions,
			int pageSize,
			UserId userId,
			string snapshotId)
		{
			SnapshottedTable snapshottedTable = null;
			if (snapshotId != null)
			{
				snapshottedTable = await GetExistingSnapshot(sqlConnection, snapshotId, userId).ConfigureAwait(false);
			}

			if (snapshottedTable == null)
			{
				if (queryOptions.Top <= pageSize)
				{
					return await RunDirectQuery(
						sqlConnection, mapping, queryOptions, collectionType, entityType).ConfigureAwait(false);
				}
			}

			if (snapshottedTable == null)
			{
				snapshottedTable = await CreateNewSnapshot(sqlConnection, mapping, queryOptions, userId, entityType).ConfigureAwait(false);
			}

			return await RunQueryAgainstSnapshot(sqlConnection, mapping, collectionType, entityType, snapshottedTable, queryOptions, pageSize).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns null both when no snapshot has this id and when it was made for another user, so
		/// a snapshot is reused only by its own user. The pushed SnapshotId is attached to each log
		/// event inside the using block.
		/// </summary>
		private async Task<SnapshottedTable> GetExistingSnapshot(
			DbConnection sqlConnection, string snapshotId, UserId userId)
		{
			var existingSnapshot = await tableSnapshotter.Get(sqlConnection, snapshotId).ConfigureAwait(false);
			using (LogContext.PushProperty("SnapshotId", snapshotId))
			{
				if (existingSnapshot == null)
				{
					log.Debug("No snapshot found for OData query");
					return null;
				}

				if (existingSnapshot.UserId != userId)
				{
					log.Debug(
						"Found existing snapshot for OData query, but it was for {SnapshotUserId}, not {UserId}",
						existingSnapshot.UserId, userId);
					return null;
				}

				log.Debug("Found existing snapshot for OData query");
				return existingSnapshot;
			}
		}

		private async Task<ODataQueryResult> RunDirectQuery(
			DbConnection sqlConnection,
			IEdmModelMapping mapping,
			ODataQuery queryOptions,
			IEdmCollectionType collectionType,
			EdmEntityType entityType)
		{
			log.Debug(
				"Running OData query directly against {TableName}",
				TableName(entityType, mapping));

			var directQuery = ODataDirectQuery.BuildDirectQuery(
				SourceTable(entityType, mapping), mapping, entityType, queryOptions);

			var objectCollection = await RunQuery(
				sqlConnection, mapping, collectionType, entityType, directQuery.SqlQuery, directQuery.Parameters)
				.ConfigureAwait(false);
			// No snapshot exists here, so the count only reaches the end of this page: skip 10
			// with 5 rows returned gives 15.
			return new ODataQueryResult(
				objectCollection, 
				new SnapshottedTable
				{
					RowCount = (queryOptions.Skip ?? 0) + objectCollection.Count
				});
		}

		private async Task<SnapshottedTable> CreateNewSnapshot(
			DbConnection sqlConnection, IEdmModelMapping mapping,
			ODataQuery queryOptions, UserId userId, EdmEntityType entityType)
		{
			var sourceTable = SourceTable(entityType, mapping);
			var sourceQuery = ODataSourceQuery.Build(
				sourceTable, mapping, entityType, queryOptions);

			var snapshot = await tableSnapshotter.Create(
				sqlConnection, sourceTable, userId, sourceQuery).ConfigureAwait(false);
			log.ForContext("SnapshotId", snapshot.SnapshotId).Debug(
				"Created snapshot for OData query against {TableName} for {UserId}",
				TableName(entityType, mapping), userId);
			return snapshot;
		}

		/// <summary>
		/// The schema is the entity namespace, which Query has already limited to Warehouse.
		/// </summary>
		private static TableId SourceTable(EdmEntityType entityType, IEdmModelMapping mapping)
		{
			return new TableId
			{
				Schema = entityType.Namespace,
				TableName = TableName(entityType, mapping)
			};
		}

		/// <summary>
		/// Skip and top are written into the SQL text by ODataSnapshotQuery, so no parameters are
		/// bound. The snapshot is returned with the rows so the caller gets its id and row count.
		/// </summary>
		private async Task<ODataQueryResult> RunQueryAgainstSnapshot(
			DbConnection sqlConnection,
			IEdmModelMapping mapping,
			IEdmCollectionType collectionType,
			EdmEntityType entityType,
			SnapshottedTable snapshot,
			ODataQuery oDataQuery,
			int pageSize)
		{
			log.ForContext("SnapshotId", snapshot.SnapshotId).Debug(
				"Running OData query against snapshot from {TableName}",
				TableName(entityType, mapping));

			var query = ODataSnapshotQuery.Build(snapshot, oDataQuery, pageSize);
			var result = await RunQuery(
				sqlConnection, mapping, collectionType, entityType, query, Array.Empty<SqlParameter>())
				.ConfigureAwait(false);
			return new ODataQueryResult(result, snapshot);
		}

		/// <summary>
		/// Runs the command with the configured timeout and without cancellation, and builds one
		/// entity object per row.
		/// </summary>
		private async Task<EdmEntityObjectCollection> RunQuery(
			DbConnection sqlConnection,
			IEdmModelMapping mapping,
			IEdmCollectionType collectionType,
			EdmEntityType entityType,
			string commandText,
			IEnumerable<SqlParameter> parameters)
		{
			var results = CreateResultCollection(collectionType);
			using (var command = sqlConnection.CreateCommand())
			{
				command.CommandText = commandText;
				command.Parameters.AddRange(parameters.ToArray());
				command.CommandTimeout = (int) timeout;
				using (var reader = await command.ExecuteReaderAsync(CancellationToken.None)
					.ConfigureAwait(false))
				{
					while (await reader.ReadAsync(CancellationToken.None)
						.ConfigureAwait(false))
					{
						var row = new EdmEntityObject(entityType);
						for (var i = 0; i < reader.FieldCount; ++i)
						{
							// A DB null leaves the property unset instead of setting it to null.
							if (reader.IsDBNull(i))
							{
								continue;
							}

							var columnName = reader.GetName(i);
							// The snapshot's ordering column has no entity property, so it is left
							// out of the row.
							if (columnName == TableSnapshotter.OrderingColumn)
							{
								continue;
							}

							var propertyName = mapping
								.GetODataPropertyName(
								entityType.Namespace, entityType.Name, columnName)
								.Or(() => columnName);
							row.TrySetPropertyValue(propertyName, reader[i]);
						}
						results.Add(row);
					}
				}
			}

			return results;
		}


		/// <summary>
		/// Maps the OData entity name to its original table name, falling back to the entity name
		/// itself.
		/// </summary>
		private static string TableName(
			EdmEntityType entityType,
			IEdmModelMapping mapping)
		{
			return mapping.GetOriginalEntityTypeName(entityType.Name)
				.Or(() => entityType.Name);
		}

		private static EdmEntityObjectCollection CreateResultCollection(IEdmCollectionType collectionType)
		{
			return new EdmEntityObjectCollection(new EdmCollectionTypeReference(collectionType));
		}
	}
}
