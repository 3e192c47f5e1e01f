/*
 * Persists notification records in a SQL store through a data context, mapping between the domain
 * notification and the database row. Every public method first checks that a database
 * configuration exists and persistence is online. When either is missing, reads return empty
 * results or null and writes return silently. Each call opens its own context and disposes it at
 * the end, so results are materialized before it closes. Add rejects an existing id, Update
 * inserts when the id is missing, and Delete ignores unknown ids.
 */
using System.Data.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Copilot.TeamsBot;

[SingleInstance(As = [typeof(ITeamsAiNotificationRepository)])]
public class SqlTeamsAiNotificationRepository : ITeamsAiNotificationRepository
{
	private readonly ZentaRelConnector _sqlConnector;
	private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
	private readonly IPersistenceManager _persistenceManager;

	public SqlTeamsAiNotificationRepository(ZentaRelConnector sqlConnector, IDatabaseConfigurationStore databaseConfigurationStore, IPersistenceManager persistenceManager)
	{
		_sqlConnector = sqlConnector;
		_databaseConfigurationStore = databaseConfigurationStore;
		_persistenceManager = persistenceManager;
	}

	public TeamsAiNotification? GetById(Guid id)
	{
		// Null is returned both for an unavailable store and for a missing id, so callers cannot
		// tell the two apart.
		if(!IsAvailable())
			return null;

		using var context = _sqlConnector.FetchContext();
		var dbNotification = context.TeamsAiNotifications.FirstOrDefault(n => n.Id == id);
		return dbNotification != null ? MapToEntity(dbNotification) : null;
	}

	public IReadOnlyList<TeamsAiNotification> GetByUserId(string userId)
	{
		if(!IsAvailable())
			return Array.Empty<TeamsAiNotification>();

		using var context = _sqlConnector.FetchContext();
		// The filter before AsEnumerable runs in the database query, the mapping runs in memory,
		// and ToArray finishes it before the context is disposed.
		var dbNotifications = context.TeamsAiNotifications.Where(n => n.UserId == userId).AsEnumerable();
		return dbNotifications.Select(MapToEntity).ToArray();
	}

	public IReadOnlyList<TeamsAiNotification> GetByConversation(string conversationId)
	{
		if(!IsAvailable())
			return Array.Empty<TeamsAiNotification>();

		using var context = _sqlConnector.FetchContext();
		var dbNotifications = context.TeamsAiNotifications.Where(n => n.ConversationId == conversationId).AsEnumerable();
		return dbNotifications.Select(MapToEntity).ToArray();
	}

	public IReadOnlyList<TeamsAiNotification> GetActive()
	{
		// Returns an empty list here instead of an empty array; callers only see the read-only
		// interface either way.
		if(!IsAvailable())
			return new List<TeamsAiNotification>();

		using var context = _sqlConnector.FetchContext();
		var dbNotifications = context.TeamsAiNotifications.Where(n => n.IsActive).AsEnumerable();
		return dbNotifications.Select(MapToEntity).ToArray();
	}

	public IReadOnlyList<TeamsAiNotification> GetActiveByResourceId(Guid resourceId)
	{
		if(!IsAvailable())
			return Array.Empty<TeamsAiNotification>();

		using var context = _sqlConnector.FetchContext();
		// Both conditions go into the same query, so inactive rows for the resource are never
		// returned.
		var dbNotifications = context.TeamsAiNotifications.Where(n => n.IsActive && n.MonitorResourceId == resourceId).AsEnumerable();
		return dbNotifications.Select(MapToEntity).ToArray();
	}

	public void Add(TeamsAiNotification notification)
	{
		if(!IsAvailable())
			return;

		using var context = _sqlConnector.FetchContext();
		// Duplicate ids are rejected before insert with InvalidOperationException, without waiting
		// for a database error.
		var existing = context.TeamsAiNotifications.FirstOrDefault(n => n.Id == notification.Id);
		if(existing != null)
			throw new InvalidOperationException($"Notification with id {notification.Id} already exists");

		var dbNotification = MapToDbEntity(notification);
		context.TeamsAiNotifications.InsertOnSubmit(dbNotification);
		try
		{
			context.SubmitChanges();
		}
		catch(ChangeConflictException ex)
		{
			// Conflicts are rethrown wrapped together with the context that failed to submit.
			throw new ChangeConflictExceptionWithDetails(ex, context);
		}
	}

	public void Update(TeamsAiNotification notification)
	{
		if(!IsAvailable())
			return;

		using var context = _sqlConnector.FetchContext();
		// Acts as an upsert: a missing row is inserted from the notification, and an existing one
		// is overwritten field by field.
		var dbNotification = context.TeamsAiNotifications.FirstOrDefault(n => n.Id == notification.Id);
		if(dbNotification == null)
		{
			dbNotification = MapToDbEntity(notification);
			context.TeamsAiNotifications.InsertOnSubmit(dbNotification);
		}
		else
		{
			UpdateDbEntity(dbNotification, notification);
		}

		try
		{
			context.SubmitChanges();
		}
		catch(ChangeConflictException ex)
		{
			throw new ChangeConflictExceptionWithDetails(ex, context);
		}
	}

	public void Delete(Guid id)
	{
		if(!IsAvailable())
			return;

		using var context = _sqlConnector.FetchContext();
		// An unknown id is a no-op; submit conflicts here are not wrapped the way Add and Update
		// wrap them.
		var dbNotification = context.TeamsAiNotifications.FirstOrDefault(n => n.Id == id);
		if(dbNotification != null)
		{
			context.TeamsAiNotifications.DeleteOnSubmit(dbNotification);
			context.SubmitChanges();
		}
	}

	/// <summary>
	/// Both the stored database configuration and the online flag must hold; if either fails, every
	/// public method becomes a no-op or an empty read.
	/// </summary>
	private bool IsAvailable() => _databaseConfigurationStore.DatabaseConfiguration != null && _persistenceManager.IsOnline;

	/// <summary>
	/// EventType is stored as an int and cast back to the enum; an int with no named member still
	/// casts without error.
	/// </summary>
	private static TeamsAiNotification MapToEntity(Core.Persistence.Sql.TeamsAiNotification dbNotification) => new()
	{
		Id = dbNotification.Id,
		ConversationId = dbNotification.ConversationId,
		UserId = dbNotification.UserId,
		ConditionPrompt = dbNotification.ConditionPrompt,
		SchedulePrompt = dbNotification.SchedulePrompt,
		ScheduleCron = dbNotification.ScheduleCron,
		TimeZoneId = dbNotification.TimeZoneId,
		EventType = (NotificationEventType)dbNotification.EventType,
		CreatedAt = dbNotification.CreatedAt,
		LastTriggered = dbNotification.LastTriggered,
		LastResult = dbNotification.LastResult,
		LastConditionMet = dbNotification.LastConditionMet,
		IsActive = dbNotification.IsActive,
		MonitorResourceId = dbNotification.MonitorResourceId,
		FirstFailureAt = dbNotification.FirstFailureAt,
		ConsecutiveFailures = dbNotification.ConsecutiveFailures
	};

	/// <summary>
	/// Copies every field including Id and CreatedAt, so new rows keep the caller's identity and
	/// creation time.
	/// </summary>
	private static Core.Persistence.Sql.TeamsAiNotification MapToDbEntity(TeamsAiNotification notification) => new()
	{
		Id = notification.Id,
		ConversationId = notification.ConversationId,
		UserId = notification.UserId,
		ConditionPrompt = notification.ConditionPrompt,
		SchedulePrompt = notification.SchedulePrompt,
		ScheduleCron = notification.ScheduleCron,
		TimeZoneId = notification.TimeZoneId,
		EventType = (int)notification.EventType,
		CreatedAt = notification.CreatedAt,
		LastTriggered = notification.LastTriggered,
		LastResult = notification.LastResult,
		LastConditionMet = notification.LastConditionMet,
		IsActive = notification.IsActive,
		MonitorResourceId = notification.MonitorResourceId,
		FirstFailureAt = notification.FirstFailureAt,
		ConsecutiveFailures = notification.ConsecutiveFailures
	};

	/// <summary>
	/// Id and CreatedAt are left untouched, so an update never changes a row's key or its creation
	/// time.
	/// </summary>
	private static void UpdateDbEntity(Core.Persistence.Sql.TeamsAiNotification dbNotification, TeamsAiNotification notification)
	{
		dbNotification.ConversationId = notification.ConversationId;
		dbNotification.UserId = notification.UserId;
		dbNotification.ConditionPrompt = notification.ConditionPrompt;
		dbNotification.SchedulePrompt = notification.SchedulePrompt;
		dbNotification.ScheduleCron = notification.ScheduleCron;
		dbNotification.TimeZoneId = notification.TimeZoneId;
		dbNotification.EventType = (int)notification.EventType;
		dbNotification.LastTriggered = notification.LastTriggered;
		dbNotification.LastResult = notification.LastResult;
		dbNotification.LastConditionMet = notification.LastConditionMet;
		dbNotification.IsActive = notification.IsActive;
		dbNotification.MonitorResourceId = notification.MonitorResourceId;
		dbNotification.FirstFailureAt = notification.FirstFailureAt;
		dbNotification.ConsecutiveFailures = notification.ConsecutiveFailures;
	}
}
