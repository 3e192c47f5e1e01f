/*
 * Wires the query designer's placeholders to an analysis query. For a rows or columns placeholder
 * it picks three static functions: one reads that axis's set list, and two return the builder's
 * adders for one set or for many. It hands them with the custom-set and insert-function templates
 * to the base helper. Calculation and formatting-calculation placeholders are built the same way,
 * each with its own list and an add function that makes a fresh query builder. The resource
 * reference is kept in the shared state pocket, and unique-id remapping writes through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Uniques;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Extends the base query placeholder helper with functions that are specific to
    /// analysis resources/queries.
    /// </summary>
    public partial class CellSetQueryPlaceholderHelper : QueryPlaceholderHelper
    {
        /// <summary>
        /// Casts the base query, so an instance built around a non-analysis query throws
        /// InvalidCastException here.
        /// </summary>
        public AnalysisQuery AnalysisQuery { get { return (AnalysisQuery)Query; } }

        protected IResourceReference ResourceReference
        {
            // Uses 'as', so this returns null when the key is absent or holds another type.
            get { return StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] as IResourceReference; }
            set { StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = value; }
        }

        /// <summary>
        /// Lets subclasses supply the query, connection and sizes directly; unlike the resource
        /// constructor, it does not set MeasureGroupsProvider.
        /// </summary>
        protected CellSetQueryPlaceholderHelper(AnalysisQuery query, IStatePocket statePocket, ICubeConnectionInfo connection,
            TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes) :
            base(query, statePocket, connection, tiesController, placeholderSizes)
        {
        }

        public CellSetQueryPlaceholderHelper(Analysis resource, IStatePocket statePocket,
            TemplateInstanceStackController tiesController)
            : base(resource.Query, statePocket, resource.Connection, tiesController, resource.PlaceholderSizes)
        {
            // Only this constructor gives the helper a measure-groups provider built from the
            // resource.
            MeasureGroupsProvider = new CellSetActiveMeasureGroupsProvider(resource);
        }

        public CellSetQueryPlaceholderHelper(IStatePocket statePocket) : base(statePocket)
        {
        }

        /// <summary>
        /// Adds a query placeholder.
        /// </summary>
        /// <param name="queryPlaceholder">The actual query placeholder control in the layout.</param>
        /// <param name="type">What kind of placeholder should this be?</param>
        public SetListQueryPlaceholder AddSetListQueryPlaceholder(QueryPlaceholder queryPlaceholder, CellSetPlaceholderType type)
        {
            GetAddSet addSetFunc;
            GetAddSets addSetsFunc;
            GetSetListDataSource getSetListDataSource;
            // Each branch picks matching static functions, because SetListQueryPlaceholder rejects
            // any delegate that has a target object.
            switch (type)
            {
                case CellSetPlaceholderType.Columns:
                    addSetFunc = ColumnsAddSet;
                    addSetsFunc = ColumnsAddSets;
                    getSetListDataSource = GetColumnsDataSource;
                    break;
                case CellSetPlaceholderType.Rows:
                    addSetFunc = RowsAddSet;
                    addSetsFunc = RowsAddSets;
                    getSetListDataSource = GetRowsDataSource;
                    break;
                default:
                    // Any enum value other than Columns or Rows is refused before the control is
                    // touched.
                    throw new InvalidOperationException(string.Format("Unknown CellSet placeholder type: {0}", type));
            }

            // Both templates must be set before the placeholder is constructed, because the
            // TypedQueryPlaceholder constructor copies them from the control into its get-only
            // properties.
            queryPlaceholder.DefaultTemplate = SystemResources.CustomSet;
            queryPlaceholder.SecondaryTemplate = SystemResources.InsertFunction;
            var setlist = AddSetListQueryPlaceholder(queryPlaceholder, getSetListDataSource, addSetFunc, addSetsFunc, InlineTemplateType.SetList);

            // Only Rows or Columns get past the switch, so this is always true here, which makes
            // pushed sets overwrite the placeholder rather than append.
            setlist.RowsColumns = (type == CellSetPlaceholderType.Rows || type == CellSetPlaceholderType.Columns);

            return setlist;
        }

        public CalculationQueryPlaceholder AddCalculationQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            // Set before construction so the placeholder copies this template; the formatting
            // variant below sets none and keeps whatever the control already holds.
            queryPlaceholder.DefaultTemplate = SystemResources.BasicCalculation;
            var placeholder = new CalculationQueryPlaceholder(queryPlaceholder, GetCalculationsDataSource, AddCalculation, InlineTemplateType.Calculations);
            AddQueryPlaceholder(placeholder, true);
            return placeholder;
        }

        public CalculationQueryPlaceholder AddFormattingCalculationQueryPlaceholder(QueryPlaceholder queryPlaceholder)
        {
            var placeholder = new CalculationQueryPlaceholder(queryPlaceholder, GetFormattingCalculationsDataSource, AddFormattingCalculation,  InlineTemplateType.FormattingCalculations);
            AddQueryPlaceholder(placeholder, true);
            return placeholder;
        }
        
        //COLUMNS & ROWS
        #region Get-Add Special-Case Action Functions
        protected static SetList GetColumnsDataSource(MdxQuery query)
        {
            // Throws InvalidCastException if the placeholder is asked about a query that is not an
            // AnalysisQuery.
            return ((AnalysisQuery)query).ColumnsAxis.Sets;
        }

        protected static AddSet ColumnsAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            // The function itself is static, but the AddSet it returns is bound to the given
            // builder instance; the helper argument is not used.
            return ((AnalysisQueryBuilder)queryBuilder).AddColumnSet;
        }

        protected static AddSets ColumnsAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            return ((AnalysisQueryBuilder)queryBuilder).AddColumnSets;
        }

        private static SetList GetRowsDataSource(MdxQuery query)
        {
            return ((AnalysisQuery)query).RowsAxis.Sets;
        }

        private static AddSet RowsAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            return ((AnalysisQueryBuilder)queryBuilder).AddRowSet;
        }

        private static AddSets RowsAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder)
        {
            return ((AnalysisQueryBuilder)queryBuilder).AddRowSets;
        }
        
        //CALCULATIONS & FORMATTING CALCULATIONS
        #region Get - Add Special - Case Action Functions

        //CALCULATIONS
        private static SerializableUnknownTypeList<ICalculation> GetCalculationsDataSource(AnalysisQuery query)
        {
            return query.Calculations;
        }

        private static void AddCalculation(AnalysisQuery query, ICalculation calculation, int index)
        {
            // A new builder is made around the passed query on each call, so the calculation lands
            // at the given index of that query's list.
            var queryBuilder = new AnalysisQueryBuilder(query, null);
            queryBuilder.AddCalculation(calculation, index);
        }

        //FORMATTING CALCULATIONS
        private static SerializableUnknownTypeList<ICalculation> GetFormattingCalculationsDataSource(AnalysisQuery query)
        {
            return query.FormattingCalculations;
        }

        private static void AddFormattingCalculation(AnalysisQuery query, ICalculation calculation, int index)
        {
            var queryBuilder = new AnalysisQueryBuilder(query, null);
            queryBuilder.AddFormattingCalculation(calculation, index);
        }
        #endregion

        #endregion

        //CUBE DESIGNER
        protected override DropHandlerFactory DropHandlerFactory
        {
            get
            {
                // Builds a new factory bound to this helper on every read.
                return new CellSetDropHandlerFactory(this);
            }
        }

        public override void AddPendingUniqueIdRemappings(IReadOnlyDictionary<Guid, Guid> remappedUniqueIds)
        {
            // Throws NullReferenceException if no resource reference is stored, and
            // InvalidCastException if the writable resource is not a references container.
            new UniqueRemapper().Remap(remappedUniqueIds, (IReferencesContainer)ResourceReference.ResourceForWrite);
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            bool childrenPostProcessResult;
            Predicate<IQueryPart> matchesGuid = qp => qp.Guid == queryPartId;
            // Stops descending at a matching part or at a part that reports a missing resource, so
            // the search does not go below either.
            Predicate<IQueryPart> doNotRecurse = qp => matchesGuid(qp) || qp.DoNotRecurseOnMissingResource();
            // Set-list placeholders are searched first, and the first one whose sets contain the
            // id wins; the out result is ignored.
            var setlistResult = QueryPlaceholders.OfType<SetListQueryPlaceholder>().FirstOrDefault(ph => ph.GetSetListDataSource(Query).RecurseOnQuery(matchesGuid, null, null, null, doNotRecurse, out childrenPostProcessResult).Any());
            if (setlistResult != null)
            {
                return setlistResult;
            }

            // Searched only when no set list matched; returns null if no calculation placeholder
            // holds the id either.
            return QueryPlaceholders.OfType<CalculationQueryPlaceholder>().FirstOrDefault(ph => ph.GetCalculationsDataSource(AnalysisQuery).RecurseOnQueryParts(matchesGuid, null, null, null, doNotRecurse).Any());
        }
    }
}
