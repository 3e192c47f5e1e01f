using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.QueryDesigners;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Presentation;
using Pelvazo.Cryptography;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query.QueryBuilders;

namespace GarmeFen.Portal.Controls
{
    /// <summary> Represents a set list query and its placeholders. </summary>
    /// <remarks>
    /// <para>
    /// Both named sets and calculated members have the same type of designer as their main constituent.
    /// The "main" <see cref="IQueryPartDropTarget"/> of a set is it's "List", and the "main" <see cref="IQueryPartDropTarget"/>
    /// of a cell set is it's "Axes".
    /// </para>
    /// </remarks>
    public partial class SetListPlaceholderHelper : QueryPlaceholderHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetListPlaceholderHelper"/> class that builds set lists.
        /// </summary>
        /// <param name="statePocket">An object that stores the persistent state of this query.</param>
        /// <remarks>This is an incomplete constructor. The caller must call <see cref="InitializeWithSets"/> BEFORE <see cref="PlaceQueryPlaceholders"/> in order to initialize the query for a member query.</remarks>
        public SetListPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="SetListPlaceholderHelper"/> class that builds set lists.
        /// </summary>
        /// <param name="statePocket">An object that stores the persistent state of this query.</param>
        /// <param name="currentSets">The current sets.</param>
        /// <param name="connection">The cube connection information of this query.</param>
        /// <param name="tiesController">The ties controller.</param>
        /// <param name="placeholderSizes">Placeholder sizes.</param>
        public SetListPlaceholderHelper(SetList currentSets, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes, bool isFilter)
            : base(CreateMockQuery(currentSets, connection, isFilter), statePocket, connection, tiesController, placeholderSizes)
        {}

        /// <summary>
        /// The filter slot reads from and adds to the SetList of the SetListQuery.
        /// </summary>
        public SetListQueryPlaceholder AddFilterQueryPlaceholder(QueryPlaceholder setListPlaceholder)
        {
            return AddFilterQueryPlaceholder(setListPlaceholder,
                GetSetListDataSource,
                SetListAddSet,
                SetListAddSets);
        }

        protected override DropHandlerFactory DropHandlerFactory => new SetListHelperDropHandlerFactory(this);

        protected static SetListQuery CreateMockQuery(SetList currentSets, ICubeConnectionInfo connection, bool isFilter)
        {
            // The connection is reduced to its Key; isFilter is passed on to the query unchanged.
            return new SetListQuery(currentSets, connection.Key(), isFilter);
        }

        public static AddSet SetListAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            return ((SetListQueryBuilder)queryBuilder).AddSetListSet;
        }

        public static AddSets SetListAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            return ((SetListQueryBuilder)queryBuilder).AddSetListSets;
        }

        protected static SetList GetSetListDataSource(MdxQuery query)
        {
            // Throws InvalidCastException if Query is not a SetListQuery, such as before
            // InitializeWithSets on the short constructor.
            return ((SetListQuery)query).SetList;
        }

        /// <summary>
        /// Allows an incomplete SetListPlaceholderHelper object to be completed.
        /// </summary>
        /// <remarks>
        /// <note type="ISSUE">
        /// Must be called before <see cref="PlaceQueryPlaceholders"/> in order to initialize the query for a member query
        /// </note>
        /// </remarks>
        /// <param name="currentSets"></param>
        /// <param name="isFilter"></param>
        public void InitializeWithSets(SetList currentSets, bool isFilter)
        {
            // Uses the Connection already held by the helper, which must be set before this is
            // called.
            Query = CreateMockQuery(currentSets, Connection, isFilter);
        }

        public SetList CopyOfSets
        {
            get
            {
                var setList = new SetList();
                // With no query an empty list is returned; otherwise a new list holds the same set
                // objects, and the sets themselves are not copied.
                if(Query != null)
                    setList.Sets.AddRange(SetList.Sets);
                return setList;
            }
        }

        public SetList SetList
        {
            get { return GetSetListDataSource(Query); }
        }

        /// <summary> The client-side ID of the only default drop target on the page. ONLY applies to set designer. </summary>
        internal string SinglePlaceholderClientId
        {
            // Throws unless exactly one placeholder has been added.
            get { return QueryPlaceholders.Single().PlaceholderClientId; }
        }

        internal IEnumerable<IQueryPart> GetSinglePlaceholderQueryParts()
        {
            return GetSinglePlaceholder().GetTabQueryParts(this);
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            // Always returns the only placeholder, whatever the id, because a set designer has a
            // single drop target.
            return GetSinglePlaceholder();
        }

        internal TypedQueryPlaceholder GetSinglePlaceholder()
        {
            return QueryPlaceholders.Single();
        }
    }
}
