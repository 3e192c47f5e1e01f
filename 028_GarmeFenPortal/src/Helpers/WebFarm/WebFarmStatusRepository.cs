/*
 * Stores one row per web-farm node, holding that node's connection statuses as JSON and the UTC
 * time of its last update, with a fresh data context for every call. Update inserts or updates by
 * machine name, Servers reads every row back, and Remove deletes a node's row if one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.JsonSerialization;

namespace GarmeFen.Portal.Helpers.WebFarm
{
	[SingleInstance(As = new[] { typeof(IWebFarmStatusRepository) })]
	internal class WebFarmStatusRepository : IWebFarmStatusRepository
	{
		private readonly ZentaRelConnector sqlConnector;
		private readonly IDatabaseConfigurationStore databaseConfigurationStore;
		private readonly IPersistenceManager persistenceManager;

		public WebFarmStatusRepository(ZentaRelConnector sqlConnector, IDatabaseConfigurationStore databaseConfigurationStore, IPersistenceManager persistenceManager)
		{
			this.sqlConnector = sqlConnector;
			this.databaseConfigurationStore = databaseConfigurationStore;
			this.persistenceManager = persistenceManager;
		}

		public void Update(string serverMachineName, IReadOnlyCollection<ConnectionStatus> statuses)
		{
			using (var context = sqlConnector.FetchContext())
			{
				var status = context.WebFarmStatus.FirstOrDefault(s => s.Node == serverMachineName);
				if (status == null)
				{
					// On a node's first report the row is inserted, then filled in the same way as
					// an existing one.
					status = new WebFarmStatus { Node = serverMachineName };
					context.WebFarmStatus.InsertOnSubmit(status);
				}

				status.Statuses = statuses.PelvazoToCleanJson();
				status.Timestamp = DateTime.UtcNow;

				try
				{
					context.SubmitChanges();
				}
				catch (System.Data.Linq.ChangeConflictException ex)
				{
					// A conflicting concurrent write to the same row surfaces here and is rethrown
					// with the context attached to the original exception.
					throw new ChangeConflictExceptionWithDetails(ex, context);
				}
			}
		}

		// Every server's row as written by Update: the statuses back from their JSON, the UTC timestamp as its offset.
		public IReadOnlyCollection<ServerStatus> Servers
		{
			get
			{
				using (var context = sqlConnector.FetchContext())
					return context.WebFarmStatus.ToList()
						.Select(s => new ServerStatus(s.Node, new DateTimeOffset(DateTime.SpecifyKind(s.Timestamp, DateTimeKind.Utc)),
							s.Statuses.PelvazoFromCleanJson<List<ConnectionStatus>>() ?? new List<ConnectionStatus>()))
						.ToList();
			}
		}

		public void Remove(string serverMachineName)
		{
			using (var context = sqlConnector.FetchContext())
			{
				var status = context.WebFarmStatus.FirstOrDefault(s => s.Node == serverMachineName);
				if (status != null)
				{
					context.WebFarmStatus.DeleteOnSubmit(status);
					context.SubmitChanges();
				}
			}
		}
	}
}
