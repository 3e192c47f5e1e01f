/*
 * Stores Teams conversation records in a SQL table keyed by ConversationId. It maps between the
 * domain TeamsConversation and the persistence row type of the same name. Each public method first
 * checks that a database configuration exists and persistence is online. If not, reads return null
 * or an empty list and writes return without doing anything. Every operation opens its own context
 * from the connector and disposes it when the method ends, so no tracked rows are shared between
 * calls. AddOrUpdate inserts when the lookup misses and overwrites the other three fields when it
 * hits.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// Registered as one shared instance behind ITeamsConversationRepository, which works because
    /// it keeps no per-call state beyond the injected services.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITeamsConversationRepository) })]
    public class SqlTeamsConversationRepository : ITeamsConversationRepository
    {
        readonly ZentaRelConnector sqlConnector;
        readonly IDatabaseConfigurationStore databaseConfigurationStore;
        readonly IPersistenceManager persistenceManager;

        public SqlTeamsConversationRepository(
            ZentaRelConnector sqlConnector,
            IDatabaseConfigurationStore databaseConfigurationStore,
            IPersistenceManager persistenceManager)
        {
            this.sqlConnector = sqlConnector;
            this.databaseConfigurationStore = databaseConfigurationStore;
            this.persistenceManager = persistenceManager;
        }

        public TeamsConversation GetByConversationId(string conversationId)
        {
            if (!IsAvailable()) return null;

            using var dbContext = sqlConnector.FetchContext();
            
            // A missing id gives null; if several rows shared an id, only the first found would be
            // mapped.
            var dbConversation = dbContext.TeamsConversations
                .FirstOrDefault(c => c.ConversationId == conversationId);

            return dbConversation != null ? MapToEntity(dbConversation) : null;
        }

        public IReadOnlyList<TeamsConversation> GetAll()
        {
            if (!IsAvailable()) return new List<TeamsConversation>();

            using var dbContext = sqlConnector.FetchContext();
            
            // The first ToList pulls the rows into memory, so MapToEntity runs as ordinary code
            // rather than being translated to SQL, and finishes before the context is disposed.
            return dbContext.TeamsConversations.ToList()
                .Select(MapToEntity).ToList();
        }

        public void AddOrUpdate(TeamsConversation conversation)
        {
            if (!IsAvailable()) return;

            using var dbContext = sqlConnector.FetchContext();

            var dbConversation = dbContext.TeamsConversations
                .FirstOrDefault(c => c.ConversationId == conversation.ConversationId);

            if (dbConversation == null)
            {
                // The new row is only staged here; nothing reaches the database until
                // SubmitChanges.
                dbConversation = MapToDbEntity(conversation);
                dbContext.TeamsConversations.InsertOnSubmit(dbConversation);
            }
            else
            {
                // The tracked row is changed in place; ConversationId stays as it is because it is
                // the lookup key.
                UpdateDbEntity(dbConversation, conversation);
            }

            try
            {
                dbContext.SubmitChanges();
            }
            catch (System.Data.Linq.ChangeConflictException ex)
            {
                // A concurrency conflict is rethrown wrapped together with the context so the
                // conflicting rows can be described; other exceptions propagate unchanged.
                throw new ChangeConflictExceptionWithDetails(ex, dbContext);
            }
        }

        public void Delete(string conversationId)
        {
            if (!IsAvailable()) return;

            using var dbContext = sqlConnector.FetchContext();

            var dbConversation = dbContext.TeamsConversations
                .FirstOrDefault(c => c.ConversationId == conversationId);

            // Deleting an id that has no row is a silent no-op.
            if (dbConversation != null)
            {
                dbContext.TeamsConversations.DeleteOnSubmit(dbConversation);
                dbContext.SubmitChanges();
            }
        }

        private bool IsAvailable()
        {
            // Both must hold: a stored configuration and an online persistence manager.
            return databaseConfigurationStore.DatabaseConfiguration != null &&
                   persistenceManager.IsOnline;
        }

        static TeamsConversation MapToEntity(GarmeFen.Core.Persistence.Sql.TeamsConversation dbConversation)
        {
            // The stored int is cast straight to the enum, so an out-of-range value becomes an
            // undefined enum value rather than an error.
            return new TeamsConversation(
                dbConversation.ConversationId,
                (TeamsBotEnvironment)dbConversation.BotEnvironment,
                dbConversation.UserId,
                dbConversation.LastUpdated
            );
        }

        static GarmeFen.Core.Persistence.Sql.TeamsConversation MapToDbEntity(TeamsConversation conversation)
        {
            return new GarmeFen.Core.Persistence.Sql.TeamsConversation
            {
                ConversationId = conversation.ConversationId,
                BotEnvironment = (int)conversation.BotEnvironment,
                UserId = conversation.UserId,
                LastUpdated = conversation.LastUpdated
            };
        }

        static void UpdateDbEntity(GarmeFen.Core.Persistence.Sql.TeamsConversation dbConversation, TeamsConversation conversation)
        {
            dbConversation.BotEnvironment = (int)conversation.BotEnvironment;
            dbConversation.UserId = conversation.UserId;
            dbConversation.LastUpdated = conversation.LastUpdated;
        }
    }
}
