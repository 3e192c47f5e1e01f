/*
 * Keeps a set-list placeholder helper in step with a FilterCollection for one cube connection. The
 * collection lives in the state pocket rather than in a field, so a helper rebuilt from the same
 * pocket sees it again. SetFilter and UpdateQuery push the collection's sets into the query.
 * Dropping a design placeholder or removing a query part pushes the edited sets back into the
 * collection under the connection's key.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation;
using GarmeFen.Resources.Serialization;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Serialization;

namespace GarmeFen.Portal.Controls
{
    public class FilterCollectionPlaceholderHelper : SetListPlaceholderHelper
    {
        /// <summary>
        /// When either argument is null, the base starts from an empty SetList instead of the
        /// collection's sets.
        /// </summary>
        public FilterCollectionPlaceholderHelper(FilterCollection filterCollection, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes)
            : base(filterCollection != null && connection != null ? filterCollection.ForConnection(connection) : new SetList(), statePocket, connection, tiesController, placeholderSizes, true)
        {
            FilterCollection = filterCollection;
        }

        /// <summary>
        /// Restores a helper whose filter collection was saved earlier in this state pocket.
        /// </summary>
        public FilterCollectionPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        const string FilterCollectionKey = "FilterCollection";
        private FilterCollection FilterCollection
        {
            get { return StatePocket[FilterCollectionKey] as FilterCollection; }
            set { StatePocket[FilterCollectionKey] = value; }
        }

        public void SetFilter(FilterCollection filterCollection, ICubeConnectionInfo connection)
        {
            // Collections are compared by reference, so passing the same instance again after
            // editing it does not trigger a rebuild.
            if (!ReferenceEquals(FilterCollection, filterCollection) || !Connection.EqualsConnection(connection))
            {
                FilterCollection = filterCollection;
                Connection = connection;
                UpdateQuery();
            }
        }

        public void UpdateQuery()
        {
            Query = CreateMockQuery(FilterCollection != null && Connection != null
                ? FilterCollection.ForConnection(Connection)
                : new SetList(), Connection, true);
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            // The sets are written back first so the collection is current before the base
            // response is built.
            UpdateFilterCollection();
            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        public override void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            base.RemoveQueryPart(id, maintainReferences);
            UpdateFilterCollection();
        }

        private void UpdateFilterCollection()
        {
            if (FilterCollection != null && Connection != null)
            {
                // Stores the helper's CopyOfSets under Connection.Key(), so each connection keeps
                // its own entry in FilterSets.
                FilterCollection.FilterSets[Connection.Key()] = CopyOfSets;
            }
        }
    }
}
