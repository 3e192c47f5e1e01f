/*
 * Reads and writes permalinks in dbo.Permalink through LINQ to SQL. Each method opens its own
 * PelvazoDBDataContext from the configured connection string and disposes it on return. Get
 * returns null for an unknown link. Set inserts or updates by LinkId. The two remove methods load
 * the matching rows and delete them on submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The permalink store over table dbo.Permalink of the portal database.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPermalinkStore) })]
    public class SqlPermalinkStore : IPermalinkStore
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;

        public SqlPermalinkStore(IDatabaseConfigurationStore databaseConfigurationStore)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
        }

        // Throws DatabaseNotConfiguredException while no database is configured, so every method
        // fails before touching the database.
        private PelvazoDBDataContext Context()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            return new PelvazoDBDataContext(configuration.DbConnectionString);
        }

        public PermalinkRecord Get(string linkId)
        {
            using var context = Context();
            // An unknown linkId yields a null row, and ToRecord turns that into a null result.
            return ToRecord(context.Permalinks.FirstOrDefault(p => p.LinkId == linkId));
        }

        public void Set(PermalinkRecord link)
        {
            using var context = Context();
            // If a row exists, the context tracks it and the assignments below update it.
            // Otherwise a new row with this LinkId is queued for insert.
            var row = context.Permalinks.FirstOrDefault(p => p.LinkId == link.LinkId);
            if (row == null)
            {
                row = new Permalink { LinkId = link.LinkId };
                context.Permalinks.InsertOnSubmit(row);
            }
            // Every field but LinkId is overwritten, CreatedAt and CreatedBy included, so Set on
            // an existing link replaces them too.
            row.Slug = link.Slug;
            row.ResourceId = link.ResourceId;
            row.OrganizationId = link.OrganizationId;
            row.CreatedAt = link.CreatedAt;
            row.CreatedBy = link.CreatedBy;
            row.RunAs = link.RunAs;
            row.SlicersEnabled = link.SlicersEnabled;
            row.ExplorationEnabled = link.ExplorationEnabled;
            // A single SubmitChanges writes the insert or the update.
            context.SubmitChanges();
        }

        public void Remove(string linkId)
        {
            using var context = Context();
            // The matching rows are loaded first and then deleted on submit. An unknown linkId
            // deletes nothing and does not throw.
            context.Permalinks.DeleteAllOnSubmit(context.Permalinks.Where(p => p.LinkId == linkId).ToList());
            context.SubmitChanges();
        }

        public IReadOnlyCollection<PermalinkRecord> LinksForResource(Guid resourceId)
        {
            using var context = Context();
            // The first ToList runs the query and loads the rows. The mapping to records then runs
            // in memory, and the second ToList finishes it before the context is disposed.
            return context.Permalinks.Where(p => p.ResourceId == resourceId).ToList().Select(ToRecord).ToList();
        }

        public void RemoveLinksForResource(Guid resourceId)
        {
            using var context = Context();
            context.Permalinks.DeleteAllOnSubmit(context.Permalinks.Where(p => p.ResourceId == resourceId).ToList());
            context.SubmitChanges();
        }

        // Null in gives null out; this is what lets Get report a missing link.
        private static PermalinkRecord ToRecord(Permalink row) => row == null ? null : new PermalinkRecord
        {
            LinkId = row.LinkId,
            Slug = row.Slug,
            ResourceId = row.ResourceId,
            OrganizationId = row.OrganizationId,
            CreatedAt = row.CreatedAt,
            CreatedBy = row.CreatedBy,
            RunAs = row.RunAs,
            SlicersEnabled = row.SlicersEnabled,
            ExplorationEnabled = row.ExplorationEnabled
        };
    }
}
