/*
 * Models an analysis (grid) MDX query made of ordered axes, calculation lists, sign-flipped
 * members and cell properties, all kept in XML-serializable collections. MDX text is always
 * produced by an AnalysisDomGenerator built in CreateDomGenerator over the cube definition for the
 * connection; the paged variant also parameterizes paging and hands both texts to
 * CacheableMdxFactory. Searching, removing, replacing and dimensionality refresh all run through
 * RecurseOnQuery, which walks each axis in list order and then the calculations and formatting
 * calculations. Remove and replace pass nested container objects whose process-list callbacks edit
 * whichever list the traversal hands them. Filters reads the collection stored by SetFilters, so
 * SetFilters has to run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeModel;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Mdx;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;
using SystemResources = Pelvazo.Query.SystemResources;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Query whose axes are addressed by casting AxisEnum values to list positions, so the Axes
    /// list order must match the enum's numbering.
    /// </summary>
    [Serializable]
    public class AnalysisQuery : MdxQuery
    {
        #region Private Fields

        private SerializableHashSet<IPelvazoMember> _signFlips = new SerializableHashSet<IPelvazoMember>();
        /// <summary>
        /// Only the CalculationTemplateInstance entries in this list are descended into by
        /// RecurseOnQuery; other ICalculation types are reached only when the whole list is passed
        /// to a process-list callback.
        /// </summary>
        private SerializableUnknownTypeList<ICalculation> _calculations = new SerializableUnknownTypeList<ICalculation>();
        private SerializableUnknownTypeList<ICalculation> _formattingCalculations = new SerializableUnknownTypeList<ICalculation>();
        /// <summary>
        /// Positional list: index (int)AxisEnum.Columns is the columns axis and (int)AxisEnum.Rows
        /// the rows axis, as CreateRowsQuery shows by adding Columns before Rows.
        /// </summary>
        private List<Axis> _axes = new List<Axis>();
        private List<string> _cellProperties = new List<string>();

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter is for XML deserialization; code should change the returned set in place
        /// instead.
        /// </summary>
        public SerializableHashSet<IPelvazoMember> SignFlips
        {
            get { return _signFlips; }
            [ForXmlSerializationOnly]
            set { _signFlips = value; }
        }

        /// <summary>
        /// Null assigned during deserialization becomes an empty list, so QueryParts and the
        /// traversals never meet a null calculation list.
        /// </summary>
        public SerializableUnknownTypeList<ICalculation> Calculations
        {
            get { return _calculations; }
            [ForXmlSerializationOnly]
            set { _calculations = value ?? new SerializableUnknownTypeList<ICalculation>(); }
        }

        public SerializableUnknownTypeList<ICalculation> FormattingCalculations
        {
            get { return _formattingCalculations; }
            [ForXmlSerializationOnly]
            set { _formattingCalculations = value ?? new SerializableUnknownTypeList<ICalculation>(); }
        }

        public List<Axis> Axes
        {
            get { return _axes; }
            [ForXmlSerializationOnly]
            set { _axes = value ?? new List<Axis>(); }
        }

        /// <summary>
        /// ElementAtOrDefault yields null instead of throwing when Axes is too short to hold this
        /// position.
        /// </summary>
        [XmlIgnore]
        public Axis ColumnsAxis
        {
            get { return Axes.ElementAtOrDefault((int)AxisEnum.Columns); }
        }

        [XmlIgnore]
        public Axis RowsAxis
        {
            get { return Axes.ElementAtOrDefault((int)AxisEnum.Rows); }
        }

        public List<string> CellProperties
        {
            get { return _cellProperties; }
            [ForXmlSerializationOnly]
            set { _cellProperties = value ?? new List<string>(); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// False when the axis position is absent, otherwise defers to the axis's own
        /// reference-template check for the given id.
        /// </summary>
        public bool IsSummaryTemplateApplied(AxisIndex axisIndex, Guid id)
        {
            Axis axis = Axes.ElementAtOrDefault((int)axisIndex);
            return axis != null && axis.HasReferenceTemplate(id);
        }

        public bool IsSubtotalApplied(AxisIndex axisIndex)
        {
            Axis axis = Axes.ElementAtOrDefault((int)axisIndex);
            return axis != null && axis.IncludeSubtotals;
        }

        /// <summary>
        /// Reads RowsAxis without a null check, so a rows axis must already exist; true when that
        /// axis holds no sets.
        /// </summary>
        public bool IsColumnsOnly
        {
            get
            {
                return RowsAxis.Sets.Sets.None();
            }
        }

        /// <summary>
        /// Same as IsColumnsOnly with the axes swapped; the columns axis must exist.
        /// </summary>
        public bool IsRowsOnly
        {
            get
            {
                return ColumnsAxis.Sets.Sets.None();
            }
        }

        /// <summary>
        /// Returns if this query should be rendered in microchart view in World BI.
        /// </summary>
        public bool ContainsMicroChartTemplate()
        {
            // Walks every part of every axis and calculation list and collects all matches before
            // Any, so the whole query is always traversed.
            return RecurseOnQuery(qp => qp.IsSystemTemplate(SystemResources.SparkLine) || qp.IsSystemTemplate(SystemResources.Status), null, null, null, null).Any();
        }

        public override string GetMdxCommandText(string cubeName, ICubeConnectionInfo connectionInfo)
        {
            // No extra member properties and PagingRectangle.None, so the text covers the full
            // unpaged result.
            return CreateDomGenerator(connectionInfo, Array.Empty<string>()).GetMdx(cubeName, PagingRectangle.None);
        }

        /// <summary>
        /// Returns the cacheable MDX for the requested page of the current query.
        /// </summary>
        /// <param name="connection">The datasource connection.</param>
        /// <param name="memberProperties">Extra member properties to request.</param>
        /// <param name="page">The page to query.</param>
        public CacheableCellSetMdx GetMdx(ICubeConnectionInfo connection, IEnumerable<string> memberProperties, IPagingRectangle page)
        {
            // With ParameterizePaging on, the generated text carries paging parameters; the
            // populator then fills them in for the page, and the factory receives both the filled
            // and the parameterized text.
            CellSetDomGenerator domGenerator = CreateDomGenerator(connection, memberProperties);
            domGenerator.ParameterizePaging = true;
            string query = domGenerator.GetMdx(connection.CubeName, page);
            return CacheableMdxFactory.CreateMdx(MdxParameterPopulator(connection).PopulatePagingParameters(query, page), query, page, connection);
        }

        /// <summary>
        /// Looks up the cube definition for the connection on each call and wires it with user and
        /// query parameter providers for this query.
        /// </summary>
        private MdxParameterPopulator MdxParameterPopulator(ICubeConnectionInfo connection)
        {
            ICubeDefinition cubeDefinition = CubeDefinitionFactory.GetCubeDef(connection);
            return new MdxParameterPopulator(this, cubeDefinition, new MdxUserParameterPopulator(), new MdxParameterProvider(this), connection);
        }

        /// <summary>
        /// Returns the dimensionalty queries MDX based on the current DsdQuery.
        /// </summary>
        /// <param name="cubeName">The name of the cube.</param>
        /// <param name="connectionInfo">The datasource connection.</param>
        public string GetDimensionalityCalculationMdx(string cubeName, ICubeConnectionInfo connectionInfo)
        {
            try
            {
                // isDimensionalityTest switches the generator into dimensionality-test mode; the
                // scope from NewDomGeneratorScope is disposed once GetMdx returns or throws.
                CellSetDomGenerator domGenerator = CreateDomGenerator(connectionInfo, Array.Empty<string>(), isDimensionalityTest: true);
                using (domGenerator.NewDomGeneratorScope())
                {
                    return domGenerator.GetMdx(cubeName);
                }
            }
            catch (Exception ex)
            {
                // Logs with the cube name, then the bare throw rethrows the original exception
                // with its stack trace.
                Log.Error(ex, "Dimensionality calculation MDX generation failed for {Cube}", cubeName);
                throw;
            }
        }

        /// <summary>
        /// Returns the cell set dimensions MDX based on the current query.
        /// </summary>
        /// <param name="cubeName">Cube name</param>
        /// <param name="connectionInfo">Connection info</param>
        public string GetCellSetDimensionsMdx(string cubeName, ICubeConnectionInfo connectionInfo)
        {
            try
            {
                // Uses the normal (non-test) generator and asks it only for the cell set
                // dimensions MDX.
                CellSetDomGenerator domGenerator = CreateDomGenerator(connectionInfo, Array.Empty<string>(), false);
                return domGenerator.GetCellSetDimensionsMdx(cubeName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cellset Dimension MDX generation failed for {Cube}", cubeName);
                throw;
            }
        }

        /// <summary>
        /// Every MDX path in this class builds its generator here, so overriding it changes all
        /// generated MDX for a subclass.
        /// </summary>
        protected virtual CellSetDomGenerator CreateDomGenerator(ICubeConnectionInfo connectionInfo, IEnumerable<string> extraMemberProperties, bool isDimensionalityTest = false)
        {
            return new AnalysisDomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), this, connectionInfo, extraMemberProperties, isDimensionalityTest);
        }

        /// <summary>
        /// Copies nothing unless the source is an AnalysisQuery. Sign flips and both calculation
        /// lists are refilled element by element into this query's own collections, while cell
        /// properties and axes are assigned by reference, so afterwards both queries share the same
        /// Axes and CellProperties lists.
        /// </summary>
        public override void CopyFrom(MdxQuery copyQuery)
        {
            try
            {
                AnalysisQuery analysisQuery = copyQuery as AnalysisQuery;
                if (analysisQuery != null)
                {
                    SignFlips.Clear();
                    SignFlips.AddRange(analysisQuery.SignFlips);
                    Calculations.Clear();
                    Calculations.AddRange(analysisQuery.Calculations);
                    FormattingCalculations.Clear();
                    FormattingCalculations.AddRange(analysisQuery.FormattingCalculations);
                    _cellProperties = analysisQuery.CellProperties;
                    _axes = analysisQuery.Axes;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "MdxQueryClone failed");
                throw;
            }
        }

        public IQueryPart FindQueryPart(AxisEnum axis, Guid id) => FindQueryPart((int)axis, id);

        /// <summary>
        /// Returns null when the axis position is beyond Axes.Count; otherwise the first part in
        /// that axis's traversal whose Guid equals id.
        /// </summary>
        public IQueryPart FindQueryPart(int axis, Guid id)
        {
            return Axes.Count <= axis ? null : Axes[axis].RecurseOnQuery(n => n.Guid == id, null, null, null, null, out _).FirstOrDefault();
        }

        protected override void RemoveQueryPartInternal(Guid id)
        {
            // The container's RemoveProcessList is invoked for each list the traversal visits; the
            // DoNotRecurseOnMissingResource predicate stops descent into parts it matches.
            AnalysisRemoveQueryPartContainer analysisRemoveQueryPartContainer = new AnalysisRemoveQueryPartContainer(id);
            RecurseOnQuery(null, analysisRemoveQueryPartContainer.RemoveProcessList, null, null, QueryPartTraversal.DoNotRecurseOnMissingResource);
        }

        public override IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart, ICubeConnectionInfo connection)
        {
            // The container does the swap inside its process-list callback; afterwards
            // dimensionality is refreshed if possible and the parts the container finally inserted
            // are returned.
            AnalysisReplaceQueryPartContainer replaceContainer = new AnalysisReplaceQueryPartContainer(queryPart, replaceWithQueryPart, this, connection);
            RecurseOnQuery(null, replaceContainer.ReplaceProcessList, null, null, null);

            TryRefreshDimensionalityIfUnbroken(connection);

            return replaceContainer.FinalReplacementQueryParts;
        }

        public override void RefreshDimensionality(DimensionalityCalculator dimensionalityCalculator)
        {
            // With fewer than two axes there is no columns/rows pair to order, so the base
            // implementation handles it.
            if (Axes.Count < 2)
            {
                base.RefreshDimensionality(dimensionalityCalculator);
                return;
            }

            // Nothing is refreshed at all while any template instance is only partially qualified.
            if (GetPartiallyQualifiedTemplateInstances().None())
            {
                // If the columns axis (position 0) references the opposite axis, rows are
                // processed first so the referenced dimensionality is updated before columns read
                // it.
                bool referenceMemberOnRows = QueryPartReferencesOppositeAxis(Axes[0]);
                DimensionalityCalculatorContainer calcAnalysedContainer = new DimensionalityCalculatorContainer(dimensionalityCalculator, QueryParts.ToList());

                // Repeats full passes until one pass sets no ReferenceUpdated flag, e.g. a
                // calculation whose referenced member changed in pass one triggers a second pass
                // that then finds nothing new and stops.
                do
                {
                    calcAnalysedContainer.ReferenceUpdated = false;
                    Axes[referenceMemberOnRows ? (int)AxisEnum.Rows : (int)AxisEnum.Columns].RecurseOnQuery(null, null, null,
                        calcAnalysedContainer.RefreshDimensionalityPostTraverseProcess, null, out _);
                    Axes[!referenceMemberOnRows ? (int)AxisEnum.Rows : (int)AxisEnum.Columns].RecurseOnQuery(null, null, null,
                        calcAnalysedContainer.RefreshDimensionalityPostTraverseProcess, null, out _);
                    RecurseOnQuery(Calculations, null, null, null,
                        calcAnalysedContainer.RefreshDimensionalityPostTraverseProcess, null);
                    RecurseOnQuery(FormattingCalculations, null, null, null,
                        calcAnalysedContainer.RefreshDimensionalityPostTraverseProcess, null);
                } while (calcAnalysedContainer.ReferenceUpdated);
            }
        }

        /// <summary>
        /// Only top-level parts: each axis's set list followed by its template instances, then
        /// calculations and formatting calculations; a new list is built on every read.
        /// </summary>
        public override IEnumerable<IQueryPart> QueryParts
        {
            get
            {
                List<IQueryPart> queryParts = new List<IQueryPart>();

                foreach (Axis axis in Axes)
                {
                    queryParts.Add(axis.Sets);
                    queryParts.AddRange(axis.TemplateInstances);
                }

                queryParts.AddRange(Calculations);
                queryParts.AddRange(FormattingCalculations);

                return queryParts;
            }
        }

        public void SetFilters(FilterCollection externalFilters)
        {
            // Stores the reference only; later changes to the collection are seen by Filters.
            _externalFilters = externalFilters;
        }

        public virtual SetList Filters
        {
            get
            {
                // First non-null set list among the collection's FilterSets values, or null when
                // there is none.
                return _externalFilters.FilterSets.Values.NotNull().FirstOrDefault();
            }
        }

        private FilterCollection _externalFilters;

        public override List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate, ProcessList processList, PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode, Predicate<IQueryPart> doNotRecurseOnPredicate)
        {
            // Results are accumulated in traversal order: every axis in list order, then
            // calculations, then formatting calculations; each axis's out value is discarded.
            List<IQueryPart> ret = new List<IQueryPart>();
            foreach (Axis axis in Axes)
            {
                ret.AddRange(axis.RecurseOnQuery(findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out _));
            }
            ret.AddRange(RecurseOnQuery(Calculations, findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate));
            ret.AddRange(RecurseOnQuery(FormattingCalculations, findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate));
            return ret;
        }

        private static IList<IQueryPart> RecurseOnQuery(IEnumerable<ICalculation> calculations, Predicate<IQueryPart> findPredicate,
            ProcessList processList, PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode,
            Predicate<IQueryPart> doNotRecurseOnPredicate)
        {
            List<IQueryPart> ret = new List<IQueryPart>();
            // Only CalculationTemplateInstance entries recurse; other calculation types produce no
            // matches here.
            foreach (CalculationTemplateInstance calculation in calculations.OfType<CalculationTemplateInstance>())
            {
                ret.AddRange(calculation.RecurseOnQuery(findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out _));
            }
            // The callback receives the whole calculation list once, after its items, which is how
            // remove and replace containers reach calculation lists.
            if (processList != null)
            {
                processList(calculations);
            }
            return ret;
        }

        public static bool AreSummariesAppliedToAxisWithMeasures(Axis axis)
        {
            // True only when the axis has at least one summary template instance and its
            // dimensionality includes the [Measures] entry.
            return AxisHasSummaries(axis)
                   && AxisContainsMeasures(axis);
        }

        private static bool AxisHasSummaries(Axis axis)
        {
            return axis.TemplateInstances.Any(QueryPart.IsSummaryTemplate);
        }

        private static bool AxisContainsMeasures(Axis axis)
        {
            return axis.Dimensionality.Contains("[Measures]");
        }

        public static AnalysisQuery CreateRowsQuery(SetList setList)
        {
            // The empty columns axis goes in first so the rows axis lands at the position
            // (int)AxisEnum.Rows expects.
            AnalysisQuery analysisQuery = new AnalysisQuery
            {
                Axes =
                {
                    new Axis(AxisEnum.Columns)
                }
            };
            analysisQuery.Axes.Add(new Axis(AxisEnum.Rows)
            {
                Sets = setList
            });
            // Renames the caller's set list to "Rows", the enum name, so the passed object is
            // itself changed.
            setList.Name = new LocalizableString(AxisEnum.Rows.ToString());
            return analysisQuery;
        }

        public virtual IQueryMemberPopulator QueryMemberPopulator(ICubeConnectionInfo connection)
        {
            return new QueryMemberPopulator(connection, this);
        }

        /// <summary>
        /// Returns the dimensionalty queries MDX based on the current DsdQuery.
        /// </summary>
        /// <param name="connection">The datasource connection.</param>
        public override DomGenerator CreateDomGenerator(ICubeConnectionInfo connection)
        {
            // Forwards to the protected overload with no extra member properties and
            // dimensionality-test mode off.
            return CreateDomGenerator(connection, Array.Empty<string>());
        }

        /// <summary>
        /// Returns whether our query contains one or more <c see cref="TypedTemplateInstance" />
        /// that can throw if their context is not provided.
        /// </summary>
        public bool ContainsContextRequiringTemplate => RecurseOnQuery(IsTemplateInstanceRequiringContext, null, null, null, null).Any();

        static bool IsTemplateInstanceRequiringContext(IQueryPart qp)
        {
            // A part counts when it is a TypedTemplateInstance whose template resource is an
            // ExpressionTemplate with RequiresContext set.
            return qp.IfIs<TypedTemplateInstance, bool>(tt =>
                tt.TemplateResource.IfIs<ExpressionTemplate, bool>(et => et.RequiresContext)
            );
        }

        /// <summary>
        /// Finds a reference queryPart for a queryMember that has been signflipped.
        /// </summary>
        [CanBeNull]
        public IReferenceableSetComponent FindReferenceableQueryMemberForSignFlipping(QueryMember queryMember)
        {
            // Tries the part recorded as the member's source first; if that is not referenceable,
            // falls back to the first entry of that source id's ancestry, and may still return
            // null.
            IReferenceableSetComponent referenceable = FindQueryPart(queryMember.SourceQueryPartId, false) as IReferenceableSetComponent;
            if (referenceable == null)
            {
                referenceable = QueryPartTraversal.GetAncestry(this, queryMember.SourceQueryPartId).FirstOrDefault() as IReferenceableSetComponent;
            }
            return referenceable;
        }

        #endregion

        #region Query Part Remove and Replace

        #region Inner Classes

        /// <summary>
        /// Removal callback run on each list the traversal passes in; it drops matching
        /// calculations and template instances, then lets the base handle other list types.
        /// </summary>
        public class AnalysisRemoveQueryPartContainer : RemoveQueryPartContainer
        {
            public AnalysisRemoveQueryPartContainer(Guid removeQueryPartId)
                : base(removeQueryPartId)
            { }

            public override void RemoveProcessList(object queryParts)
            {
                // Success is OR-ed so a removal found in an earlier list stays recorded when later
                // lists match nothing.
                queryParts.IfIs<SerializableUnknownTypeList<ICalculation>>(
                    calculations => { Success |= calculations.RemoveAll(c => c.Guid == RemoveQueryPartId) > 0; });
                queryParts.IfIs<ITemplateAugmentable>(templateAugmentable => { Success |= templateAugmentable.TemplateInstances.RemoveAll(t => t.Guid == RemoveQueryPartId) > 0; });
                base.RemoveProcessList(queryParts);
            }
        }

        /// <summary>
        /// Replacement callback that keeps the replacement at the original's position in
        /// calculation lists and axis set lists, rolling back on failure.
        /// </summary>
        public class AnalysisReplaceQueryPartContainer : ReplaceQueryPartContainer
        {
            private AnalysisQuery AnalysisQuery { get { return (AnalysisQuery)Query; } }

            public AnalysisReplaceQueryPartContainer(IQueryPart queryPart, IQueryPart replaceWithQueryPart,
                AnalysisQuery analysisQuery, ICubeConnectionInfo connection)
                : base(queryPart, replaceWithQueryPart, analysisQuery, connection)
            { }

            public override void ReplaceProcessList(object queryParts)
            {
                if (queryParts is SerializableUnknownTypeList<ICalculation> calculations)
                {
                    // For example, with the original at index 2 it is removed, the builder inserts
                    // the replacement at 2, and on any exception the replacement is removed and
                    // the original put back at 2 before rethrowing.
                    int index = calculations.FindIndex(c => c.Guid == Id);
                    if (index >= 0)
                    {
                        calculations.RemoveAt(index);
                        AnalysisQueryBuilder analysisQueryBuilder = new AnalysisQueryBuilder(AnalysisQuery, Connection);
                        try
                        {
                            analysisQueryBuilder.AddCalculation(calculations, (ICalculation)ReplaceWithQueryPart, index);
                            Success = true;
                        }
                        catch
                        {
                            calculations.Remove((ICalculation)ReplaceWithQueryPart);
                            calculations.Insert(index, (ICalculation)OriginalQueryPart);
                            throw;
                        }
                    }
                }
                // Every template instance with the id is removed, and a single replacement is
                // appended at the end rather than at the old position.
                if (queryParts is ITemplateAugmentable templateAugmentable && templateAugmentable.TemplateInstances.RemoveAll(t => t.Guid == Id) > 0)
                {
                    templateAugmentable.TemplateInstances.Add((TypedTemplateInstance)ReplaceWithQueryPart);
                    Success = true;
                }
                // Only set lists that are an axis's top-level Sets are handled here; nested set
                // lists fall through to the base.
                if (queryParts is SetList setList
                    && AnalysisQuery.Axes.Any(ax => ax.Sets.Guid == setList.Guid))
                {
                    int index = setList.Sets.FindIndex(qp => qp.Guid == Id);
                    if (index >= 0)
                    {
                        int axis;
                        // The target axis is the one whose traversal finds this set list; columns
                        // is used when neither does.
                        if (AnalysisQuery.FindQueryPart((int)AxisEnum.Columns, setList.Guid) != null)
                        {
                            axis = (int)AxisEnum.Columns;
                        }
                        else if (AnalysisQuery.FindQueryPart((int)AxisEnum.Rows, setList.Guid) != null)
                        {
                            axis = (int)AxisEnum.Rows;
                        }
                        else
                        {
                            axis = (int)AxisEnum.Columns;
                        }
                        setList.Sets.RemoveAt(index);
                        // When the replacement does not contain the original, a wrapper is
                        // appended first so parts that referenced the original still resolve;
                        // MaintainReferencesToOriginalQueryPart then keeps them pointed at it.
                        if (ReplacementDoesNotContainOriginal)
                        {
                            setList.Sets.Add(MakeWrapperForReferences());
                        }
                        AnalysisQueryBuilder analysisQueryBuilder = new AnalysisQueryBuilder(AnalysisQuery, Connection);
                        try
                        {
                            analysisQueryBuilder.AddToSetList(setList, (ISet)ReplaceWithQueryPart, index, axis);
                            MaintainReferencesToOriginalQueryPart();
                            Success = true;
                        }
                        catch
                        {
                            // Rollback removes the wrapper (if added) and the replacement, then
                            // restores the original at its index before rethrowing.
                            if (ReplacementDoesNotContainOriginal)
                            {
                                setList.Sets.Remove(WrapperForReferences);
                            }
                            setList.Sets.Remove((ISet)ReplaceWithQueryPart);
                            setList.Sets.Insert(index, (ISet)OriginalQueryPart);
                            throw;
                        }
                    }
                }
                // Lists that none of the branches above changed are offered to the base
                // container's replacement logic.
                if (!Success)
                {
                    base.ReplaceProcessList(queryParts);
                }
            }
        }
        #endregion

        #endregion //Query Part Remove and Replace
    }
}
