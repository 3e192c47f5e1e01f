/*
 * Stores AI notification configurations and their evaluation runs in SQL through LINQ to SQL,
 * converting between the stored row types and the Copilot domain types. Every public method opens
 * its own context from the shared connector, runs one query or one submit, and disposes the
 * context before returning. Reads filter in SQL, then map rows to domain objects in memory and
 * materialize them into arrays. Writes map domain objects onto rows and call SubmitChanges once.
 * Enum fields are stored as their names and parsed back on read.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot.Notifications;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// One instance is shared across resolutions, and the only state it holds is the readonly
	/// connector.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ISqlAINotificationRepository) })]
	public class SqlAINotificationRepository : ISqlAINotificationRepository, IAINotificationRepository
	{
		private readonly ZentaRelConnector _sqlConnector;

		public SqlAINotificationRepository(ZentaRelConnector sqlConnector)
		{
			_sqlConnector = sqlConnector;
		}

		public Copilot.Notifications.AINotificationConfig? GetConfigById(Guid id)
		{
			using var context = _sqlConnector.FetchContext();
			var dbConfig = context.AINotificationConfigs
				.FirstOrDefault(c => c.Id == id);

			return dbConfig != null ? MapConfigToDomain(dbConfig) : null;
		}

		public IReadOnlyList<Copilot.Notifications.AINotificationConfig> GetConfigsByUserId(string userId)
		{
			using var context = _sqlConnector.FetchContext();
			// ToArray runs the query before the using block disposes the context, so the caller
			// never enumerates a lazy result against a disposed context.
			return context.AINotificationConfigs
				.Where(c => c.UserId == userId)
				.AsEnumerable()
				.Select(MapConfigToDomain)
				.ToArray();
		}

		public IReadOnlyList<Copilot.Notifications.AINotificationConfig> GetConfigsByConversation(string conversationId)
		{
			using var context = _sqlConnector.FetchContext();
			return context.AINotificationConfigs
				.Where(c => c.TeamsConversationId == conversationId)
				.AsEnumerable()
				.Select(MapConfigToDomain)
				.ToArray();
		}

		public IReadOnlyList<Copilot.Notifications.AINotificationConfig> GetActiveConfigs()
		{
			using var context = _sqlConnector.FetchContext();
			// A config counts as active while its Disabled value is null, and any set value
			// excludes it.
			return context.AINotificationConfigs
				.Where(c => c.Disabled == null)
				.AsEnumerable()
				.Select(MapConfigToDomain)
				.ToArray();
		}

		public void AddConfig(Copilot.Notifications.AINotificationConfig config)
		{
			using var context = _sqlConnector.FetchContext();

			var existing = context.AINotificationConfigs
				.FirstOrDefault(c => c.Id == config.Id);

			// Inserting is strict: a duplicate Id throws InvalidOperationException before anything
			// is submitted, unlike UpdateConfig, which inserts when the row is missing.
			if (existing != null)
			{
				throw new InvalidOperationException($"AINotificationConfig with id {config.Id} already exists");
			}

			var dbConfig = MapConfigToDbEntity(config);
			context.AINotificationConfigs.InsertOnSubmit(dbConfig);
			context.SubmitChanges();
		}

		public void DeleteConfig(Guid id)
		{
			using var context = _sqlConnector.FetchContext();

			var dbConfig = context.AINotificationConfigs.FirstOrDefault(c => c.Id == id);
			// A missing id does nothing, so deleting the same config twice does not throw.
			if (dbConfig != null)
			{
				context.AINotificationConfigs.DeleteOnSubmit(dbConfig);
				context.SubmitChanges();
			}
		}

		public void UpdateConfig(Copilot.Notifications.AINotificationConfig config)
		{
			using var context = _sqlConnector.FetchContext();

			var dbConfig = context.AINotificationConfigs.FirstOrDefault(c => c.Id == config.Id);

			// Acts as an upsert: an unknown Id inserts a new row, and an existing row is
			// overwritten field by field through UpdateConfigDbEntity.
			if (dbConfig == null)
			{
				dbConfig = MapConfigToDbEntity(config);
				context.AINotificationConfigs.InsertOnSubmit(dbConfig);
			}
			else
			{
				UpdateConfigDbEntity(dbConfig, config);
			}

			context.SubmitChanges();
		}

		public void AddEvaluation(Copilot.Notifications.AINotificationEvaluation evaluation)
		{
			using var context = _sqlConnector.FetchContext();

			// Evaluations are appended with no duplicate check.
			var dbEvaluation = MapEvaluationToDbEntity(evaluation);
			context.AINotificationEvaluations.InsertOnSubmit(dbEvaluation);
			context.SubmitChanges();
		}

		public IReadOnlyList<Copilot.Notifications.AINotificationEvaluation> GetEvaluationsByConfigId(Guid configId)
		{
			using var context = _sqlConnector.FetchContext();
			return context.AINotificationEvaluations
				.Where(e => e.ConfigId == configId)
				.AsEnumerable()
				.Select(MapEvaluationToDomain)
				.ToArray();
		}

		public IReadOnlyList<Copilot.Notifications.AINotificationEvaluation> GetRecentEvaluationsByConfigId(Guid configId, DateTimeOffset since)
		{
			using var context = _sqlConnector.FetchContext();
			return context.AINotificationEvaluations
				.Where(e => e.ConfigId == configId && e.RunAt >= since)
				.AsEnumerable()
				.Select(MapEvaluationToDomain)
				.ToArray();
		}

		public Copilot.Notifications.AINotificationEvaluation? GetLatestSuccessfulEvaluation(Guid configId)
		{
			using var context = _sqlConnector.FetchContext();
			// Success here means an empty Error string and a non-null ConditionMet. Of the
			// matching rows, the one with the latest RunAt is returned, or null if none match.
			var dbEvaluation = context.AINotificationEvaluations
				.Where(e => e.ConfigId == configId && e.Error == string.Empty && e.ConditionMet != null)
				.OrderByDescending(e => e.RunAt)
				.FirstOrDefault();

			return dbEvaluation != null ? MapEvaluationToDomain(dbEvaluation) : null;
		}

		private static Copilot.Notifications.AINotificationConfig MapConfigToDomain(Persistence.Sql.AINotificationConfig dbConfig)
		{
			return new Copilot.Notifications.AINotificationConfig
			{
				Id = dbConfig.Id,
				TeamsConversationId = dbConfig.TeamsConversationId,
				UserId = dbConfig.UserId,
				ResourceId = dbConfig.ResourceId,
				Created = dbConfig.Created,
				LastChecked = dbConfig.LastChecked,
				Disabled = dbConfig.Disabled,
				Environment = Enum.TryParse<GarmeFen.Core.Settings.New.TeamsBotEnvironment>(dbConfig.Environment, out var env) ? env : default,
				ConditionType = Enum.TryParse<AINotificationConditionType>(dbConfig.ConditionType, out var condType) ? condType : default,
				ConditionPrompt = dbConfig.ConditionPrompt,
				Schedule = dbConfig.Schedule,
				TimeZoneId = dbConfig.TimeZoneId
			};
		}

		private static Persistence.Sql.AINotificationConfig MapConfigToDbEntity(Copilot.Notifications.AINotificationConfig config)
		{
			// Id is set only here, so UpdateConfigDbEntity never changes the key of an existing
			// row.
			var dbConfig = new Persistence.Sql.AINotificationConfig
			{
				Id = config.Id
			};
			UpdateConfigDbEntity(dbConfig, config);
			return dbConfig;
		}

		private static void UpdateConfigDbEntity(Persistence.Sql.AINotificationConfig dbConfig, Copilot.Notifications.AINotificationConfig config)
		{
			dbConfig.TeamsConversationId = config.TeamsConversationId;
			dbConfig.UserId = config.UserId;
			dbConfig.ResourceId = config.ResourceId;
			dbConfig.Created = config.Created;
			dbConfig.Disabled = config.Disabled;
			// Enums are stored by name to match the Enum.TryParse calls in MapConfigToDomain, so
			// renaming an enum member makes existing rows read back as the default.
			dbConfig.Environment = config.Environment.ToString();
			dbConfig.ConditionType = config.ConditionType.ToString();
			dbConfig.ConditionPrompt = config.ConditionPrompt;
			dbConfig.Schedule = config.Schedule;
			dbConfig.TimeZoneId = config.TimeZoneId;
			dbConfig.LastChecked = config.LastChecked;
		}

		// Only ConfigId, RunAt, ConditionMet and Error are carried across, and both mapping
		// directions copy the same four fields.
		private static Copilot.Notifications.AINotificationEvaluation MapEvaluationToDomain(Persistence.Sql.AINotificationEvaluation dbEvaluation)
		{
			return new Copilot.Notifications.AINotificationEvaluation
			{
				ConfigId = dbEvaluation.ConfigId,
				RunAt = dbEvaluation.RunAt,
				ConditionMet = dbEvaluation.ConditionMet,
				Error = dbEvaluation.Error
			};
		}

		private static Persistence.Sql.AINotificationEvaluation MapEvaluationToDbEntity(Copilot.Notifications.AINotificationEvaluation evaluation)
		{
			return new Persistence.Sql.AINotificationEvaluation
			{
				ConfigId = evaluation.ConfigId,
				RunAt = evaluation.RunAt,
				ConditionMet = evaluation.ConditionMet,
				Error = evaluation.Error
			};
		}
	}
}
