/*
 * Builds the column list of a drill-through query from the cube. UpdateColumns first asks the
 * server for a drill-through action on the chosen measure group. If an action is found, it parses
 * the RETURN columns of the action's statement; otherwise it uses the measure group's related
 * attributes plus the source attributes of external filter members. Both paths write the columns
 * into the first axis and record their input in one of two private caches while clearing the
 * other, so a repeated call with the same input returns early. Columns are read back through the
 * typed column properties, and the measure group also joins query traversal and the query-part
 * list.
 */
namespace Pelvazo.Olap.Query
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using GarmeFen.Core.Resources.DataSources;
    using GarmeFen.Resources;
    using GarmeFen.Resources.Query;
    using GarmeFen.Resources.Query.QueryBuilders;
    using Pelvazo.Collections;
    using Pelvazo.CubeModel;
    using Pelvazo.Mdx.MdxClass;
    using Pelvazo.Olap.Adomd;
    using Pelvazo.Olap.Amo;
    using Pelvazo.Query;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.Filters;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Text;
    using Member = Pelvazo.Query.QueryParts.Member;

    [Serializable]
    public class DrillThroughAnalysisQuery : AnalysisQuery
    {
        #region Public Properties

        /// <summary>
        /// Row limit set by the second constructor; it is left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public uint MaxRows { get; set; }

        /// <summary>
        /// Gets or sets MeasureGroup
        /// </summary>
        [XmlIgnore]
        public MeasureGroup MeasureGroup { get; set; }

        /// <summary>
        /// Comma-joined printed RETURN columns of the last action statement the columns were built
        /// from; null while the columns come from the default path.
        /// </summary>
        private string DrillThroughActionCache { get; set; }

        /// <summary>
        /// Name of the measure group the default columns were last built for; null when the columns
        /// came from an action or there is no measure group.
        /// </summary>
        private string MeasureGroupCache { get; set; }

        /// <summary>
        /// Member properties held inside SetComponentContainerSet entries of the first axis; other
        /// kinds of set on that axis are skipped.
        /// </summary>
        public IEnumerable<MemberProperty> MemberPropertyColumns => from cs in Axes[0].Sets.Sets.OfType<SetComponentContainerSet>()
                                                                    select cs.Member.Value into setComponent
                                                                    where setComponent is MemberProperty
                                                                    select setComponent as MemberProperty;

        /// <summary>
        /// Same scan for dimension attributes, with duplicates removed by unique name, so two
        /// entries for the same attribute count once.
        /// </summary>
        public IEnumerable<DimensionAttribute> DimensionAttributeColumns => (from cs in Axes[0].Sets.Sets.OfType<SetComponentContainerSet>()
                                                                             select cs.Member.Value into setComponent
                                                                             where setComponent is DimensionAttribute
                                                                             select setComponent as DimensionAttribute).Distinct(GenericEqualityComparer.PropertyComparer<DimensionAttribute, string>(da => da.UniqueName));

        /// <summary>
        /// Measure groups placed directly on the first axis, which the default path appends as the
        /// last column.
        /// </summary>
        public IEnumerable<MeasureGroup> MeasureGroupColumns => Axes[0].Sets.Sets.OfType<MeasureGroup>();

        /// <summary>
        /// Gets the SummaryRowsCount.
        /// </summary>
        internal uint SummaryRowsCount => (uint)Axes[1].TemplateInstances.Count(QueryPart.IsSummaryTemplate);

        /// <summary>
        /// Counts member-property and distinct dimension-attribute columns only, not measures or
        /// measure groups. For three attribute entries, two of which share a unique name, plus one
        /// member property, the result is 2 + 1 = 3.
        /// </summary>
        public int VirtualColumnCount => MemberPropertyColumns.Count() + DimensionAttributeColumns.Count();
        #endregion

        #region Behavior

        /// <summary>
        /// Rebuilds the first-axis columns for the current MeasureGroup, so call it after
        /// MeasureGroup changes. cubeQueryDetails is only passed on to the server query that looks
        /// up the action.
        /// </summary>
        public void UpdateColumns(ICubeConnectionInfo connectionInfo, CubeQueryDetails cubeQueryDetails = null)
        {
            // Without a measure group there are no columns; clearing the cache makes the next call
            // that has a group rebuild instead of returning early.
            if (MeasureGroup == null)
            {
                MeasureGroupCache = null;
                this.Axes[0].Sets.Sets.Clear();
                return;
            }

            IUserModelAnnotationInfo modelInfo = StaticUserModelAnnotationInfoProvider.Current.GetModelInfo(connectionInfo);

            IPelvazoAction action = null;
            // A failing action lookup is only logged at debug level, and the default column path
            // is used instead; other exception types are not caught here.
            try
            {
                action = this.GetDrillThroughActionForDefaultColumns(connectionInfo, cubeQueryDetails);
            }
            catch (OlapException ex)
            {
                Serilog.Log.Debug(ex.Message);
            }

            if (action != null)
            {
                UpdateColumnsFromActionDrillThroughStatement(action.Content, connectionInfo, modelInfo);
            }
            else
            {
                UpdateColumnsForDefault(connectionInfo, modelInfo);
            }
        }

        /// <summary>
        /// Finds the action for the measure group's first cell. It wraps the group in a one-item
        /// Head template, runs that as a single-axis query and asks for the actions of the first
        /// tuple returned. The first action wins, and null is returned when the server lists none.
        /// </summary>
        private IPelvazoAction GetDrillThroughActionForDefaultColumns(ICubeConnectionInfo connectionInfo, CubeQueryDetails cubeQueryDetails = null)
        {
            SetTemplateInstance head = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Head);
            var queryBuilder = new TemplateInstanceQueryBuilder(this, head, connectionInfo);
            queryBuilder.AddToSetList("@Set", MeasureGroup);
            // A @Count of 1 keeps only the first item, so one tuple is enough to address a cell.
            head.TemplateInstance.SetInstanceValue("@Count", 1);
            head.AddMeasuresDimensionality();
            var query = new AnalysisQuery();
            query.Axes.Add(new Axis());
            query.Axes[0].Sets.Sets.Add(head);

            CellSetDomGenerator gen = new AnalysisDomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), query, connectionInfo);
            string mdx;
            // Dimensionality-test mode and the drill-through WHERE predicate apply to the MDX
            // generated inside this using block.
            using (gen.NewDomGeneratorScope(IsDimensionalityTest: true, ShouldIncludeDrillThroughWherePredicate: true))
            {
                // The cube name is bracketed, e.g. Sales becomes [Sales].
                mdx = gen.GetMdx("[" + connectionInfo.CubeName + "]");
            }

            IAdomdDataManager adomdOps = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connectionInfo);
            var cellSet = adomdOps.Execute(mdx, cubeQueryDetails, nameof(this.GetDrillThroughActionForDefaultColumns));

            return adomdOps.GetDrillThroughActions(GetFirstTupleExpression(cellSet)).FirstOrDefault();
        }

        /// <summary>
        /// Joins the unique names of the first tuple on every non-empty axis into one tuple,
        /// leaving out Pelvazo's own member names. With no tuples at all the result is "()".
        /// </summary>
        private static string GetFirstTupleExpression(IPelvazoCellSet cellSet)
        {
            var tuple = cellSet.Axes
                .Where(a => a.Tuples.Any())
                .SelectMany(a => a.Tuples[0].Members.Select(m => ((IUniqueNameCubeObject)m).UniqueName).Where(un => !QueryPart.IsPelvazoMemberUniqueName(un)));
            return "(" + tuple.Join(",") + ")";
        }

        /// <summary>
        /// Default path: every attribute related to the measure group plus each filter member's
        /// source attribute. An attribute is kept only when its key attribute's dimension is
        /// accessible, the kept ones are ordered by dimension caption, and the measure group is
        /// added last.
        /// </summary>
        private void UpdateColumnsForDefault(ICubeConnectionInfo connectionInfo, IUserModelAnnotationInfo modelAnnotationInfo)
        {
            //Anything but a nonoperation at this point requires modification of the Columns list.
            if (this.MeasureGroup.MeasureGroupName == this.MeasureGroupCache)
            {
                // The same group was already built this way, so the columns stay as they are.
                return;
            }

            this.MeasureGroupCache = this.MeasureGroup.MeasureGroupName;
            // Dropping the action cache makes a later action-based call rebuild instead of
            // comparing against these default columns.
            this.DrillThroughActionCache = null;
            this.Axes[0].Sets.Sets.Clear();

            if (this.MeasureGroup == null)
            {
                return;
            }

            var cubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo);
#pragma warning disable CA1304 // Specify CultureInfo
            // Union also removes duplicates, so an attribute that is both related and behind a
            // filter member appears once; OrderBy is stable, so attributes of one dimension keep
            // their union order.
            var columns = cubeDef.GetMeasureGroupRelationships(this.MeasureGroup.MeasureGroupName)
                .Union(this.SourceAttributesForFilterMembers(connectionInfo, cubeDef))
                .NotNullOrEmpty()
                .Where(a => ShouldIncludeAttribute(cubeDef, modelAnnotationInfo, a)).OrderBy(a => cubeDef.GetDimension(cubeDef.GetKeyAttribute(a).DimensionUniqueName).Caption);
#pragma warning restore CA1304 // Specify CultureInfo
            foreach (string uniqueName in columns)
            {
                var column = new DimensionAttribute(uniqueName, true);
                column.UpdateName(cubeDef);

                QueryPartBuilder.AddToSetListWithoutValidation(this.Axes[0].Sets, new SetComponentContainerSet(column));
            }

            // A new MeasureGroup with the same name is appended after all attribute columns, and
            // MeasureGroupColumns later reports it.
            QueryPartBuilder.AddToSetListWithoutValidation(this.Axes[0].Sets, new MeasureGroup(this.MeasureGroup.MeasureGroupName));
        }

        /// <summary>
        /// Maps each Member found anywhere in the external filters for this catalog to its cube
        /// member, then to its level, then to the level's source attribute. Members or levels the
        /// cube does not know are dropped, and the query runs lazily when the union enumerates it.
        /// </summary>
        private IEnumerable<string> SourceAttributesForFilterMembers(ICubeConnectionInfo connectionInfo, ICubeDefinition cubeDef)
        {
            var expandSets = this.ExternalFilterProviders.SelectMany(fp => fp.GetFiltersApplicableToCatalog(connectionInfo.DatabaseName));
            var setComponents = expandSets.RecurseOnQueryParts(qp => qp is Member).Cast<Member>();
            var members = setComponents.Select(m => cubeDef.GetMember(m.UniqueName)).NotNull();
            var levels = members.Select(zm => cubeDef.GetLevel(zm.Hierarchy, zm.LNum)).NotNull();
            return levels.Select(l => cubeDef.GetSourceAttributeForLevel(l));
        }

        /// <summary>
        /// Action path: the statement is parsed and each RETURN column is printed back to MDX text.
        /// A text becomes a column if it names a measure of the current group or a hierarchy of a
        /// related, accessible dimension, and if none qualify the default path runs.
        /// </summary>
        private void UpdateColumnsFromActionDrillThroughStatement(string drillThroughStatement, ICubeConnectionInfo connectionInfo, IUserModelAnnotationInfo modelAnnotationInfo)
        {
            // These casts throw if the statement is not a drill-through DML statement, and
            // UpdateColumns does not catch that.
            var parsedQuery = (DataManipulationStatement)LoggingMdxParser.Compile(drillThroughStatement);
            var selectStatement = (DrillThroughStatement)parsedQuery.ManipulationStatement;
            var columns = selectStatement.ReturnColumns;
            var dims = new List<string>();
            foreach (var item in columns)
            {
                var printer = new MdxPrinter();
                item.AcceptVisitor(printer);
                dims.Add(printer.Result);
            }

            // The printed column list is unchanged and columns are still present, so nothing is
            // rebuilt.
            if (this.Axes[0].Sets.Sets.Count > 0 && dims.Join(",") == this.DrillThroughActionCache)
            {
                return;
            }

            this.Axes[0].Sets.Sets.Clear();
            this.DrillThroughActionCache = dims.Join(",");
            // Clearing the group cache makes the fallback to the default path below, or a later
            // default call, rebuild rather than return early.
            this.MeasureGroupCache = null;

            var cubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo);
            // Holds dimension unique names, not attribute names: the dimensions of accessible
            // attributes related to the measure group. The query is deferred, so it is evaluated
            // again on each Contains call.
            var keyAttributeUniqueNames = cubeDef.GetMeasureGroupRelationships(this.MeasureGroup.MeasureGroupName).Where(a => ShouldIncludeAttribute(cubeDef, modelAnnotationInfo, a))
                                                                                                          .Select(a => cubeDef.GetKeyAttribute(a).DimensionUniqueName);
            foreach (var dim in dims)
            {
                // A leading "[$" becomes "[", e.g. "[$Customer].[City]" becomes
                // "[Customer].[City]".
                string uniqueName = dim.StartsWith("[$", StringComparison.CurrentCultureIgnoreCase) ? "[" + dim.Remove(0, 2) : dim;

                IPelvazoMeasure columnAsCalculatedMeasureMember = null;
                // The text is treated as a measure if it starts with [Measures] or its first
                // bracketed part names a measure group. For "[Sales].[Amount]", "Sales" goes to
                // the group lookup, and Split('[').Last() keeps "Amount]", giving
                // "[Measures].[Amount]".
                if (uniqueName.StartsWith("[Measures]", StringComparison.CurrentCultureIgnoreCase) || cubeDef.GetMeasureGroup(uniqueName.TrimStart('[').Split(']').FirstOrDefault()) != null)
                {
                    columnAsCalculatedMeasureMember = cubeDef.GetMeasure("[Measures].[" + uniqueName.Split('[').Last());
                    // Only measures of the current group are added. A measure of another group is
                    // dropped, and because the variable is then non-null, the hierarchy check
                    // below is skipped as well.
                    if (columnAsCalculatedMeasureMember != null && columnAsCalculatedMeasureMember.MeasureGroup.Equals(this.MeasureGroup.MeasureGroupName, StringComparison.OrdinalIgnoreCase))
                    {
                        QueryPartBuilder.AddToSetListWithoutValidation(this.Axes[0].Sets, new SetComponentContainerSet(new Measure(columnAsCalculatedMeasureMember.UniqueName)));
                    }
                }

                IPelvazoHierarchy hierarchy = cubeDef.GetHierarchy(uniqueName);
                // Text that did not resolve to a measure is tried as a hierarchy; its name is
                // replaced by the hierarchy's own unique name, and it is kept only if its
                // dimension is in the related, accessible set.
                if (columnAsCalculatedMeasureMember == null && hierarchy != null)
                {
                    uniqueName = hierarchy.UniqueName;
                    if (keyAttributeUniqueNames.Contains(hierarchy.DimensionUniqueName))
                    {
                        var column = new DimensionAttribute(uniqueName, true);
                        column.UpdateName(cubeDef);
                        QueryPartBuilder.AddToSetListWithoutValidation(this.Axes[0].Sets, new SetComponentContainerSet(column));
                    }
                }
            }

            // No column qualified, so the default path runs; it rebuilds because MeasureGroupCache
            // was just cleared, and it clears DrillThroughActionCache, so the next action-based
            // call rebuilds too.
            if (this.Axes[0].Sets.Sets.None())
            {
                this.UpdateColumnsForDefault(connectionInfo, modelAnnotationInfo);
            }
        }
        #endregion

        #region Support Methods

        /// <summary>
        /// True only if the cube has a key attribute for the name and the user may access that key
        /// attribute's dimension; an unknown name gives false.
        /// </summary>
        private static bool ShouldIncludeAttribute(ICubeDefinition cubeDef, IUserModelAnnotationInfo modelAnnotationInfo, string attribute)
        {
            IPelvazoHierarchy keyAttribute = cubeDef.GetKeyAttribute(attribute);
            return keyAttribute != null && DrillThroughAnalysisQuery.HasAccessToDimension(modelAnnotationInfo, cubeDef, keyAttribute.DimensionUniqueName);
        }

        /// <summary>
        /// False when the cube does not know the dimension; otherwise the annotation info decides
        /// by the dimension's Name.
        /// </summary>
        private static bool HasAccessToDimension(IUserModelAnnotationInfo modelAnnotationInfo, ICubeDefinition cubeDef, string dimensionUniqueName)
        {
            IPelvazoDimension dimension = cubeDef.GetDimension(dimensionUniqueName);
            return dimension != null && modelAnnotationInfo.CanAccessDimension(dimension.Name);
        }

        #endregion

        #region Constructors

        public DrillThroughAnalysisQuery()
        {
        }

        public DrillThroughAnalysisQuery(uint maxRows)
        {
            this.MaxRows = maxRows;
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Adds MeasureGroup, which lives outside the axes, to the traversal. It gets the pre-visit
        /// callback and the predicate test before the base walk and the post-visit callback after
        /// it, so a match on it comes first in the result. processList and doNotRecurseOnPredicate
        /// only go to the base walk.
        /// </summary>
        public override List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate, ProcessList processList, PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode, Predicate<IQueryPart> doNotRecurseOnPredicate)
        {
            List<IQueryPart> foundQueryParts = new List<IQueryPart>();

            if (this.MeasureGroup != null && preTraverseProcessNode != null)
            {
                preTraverseProcessNode(this.MeasureGroup);
            }

            if (this.MeasureGroup != null && findPredicate != null && findPredicate(this.MeasureGroup))
            {
                foundQueryParts.Add(this.MeasureGroup);
            }

            foundQueryParts.AddRange(base.RecurseOnQuery(findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate));

            if (this.MeasureGroup != null && postTraverseProcessNode != null)
            {
                postTraverseProcessNode(this.MeasureGroup, false);
            }

            return foundQueryParts;
        }

        protected override CellSetDomGenerator CreateDomGenerator(ICubeConnectionInfo connectionInfo, IEnumerable<string> extraMemberProperties, bool isDimensionalityTest = false)
        {
            // Always a DrillThroughDomGenerator; extraMemberProperties and isDimensionalityTest
            // are not used.
            return new DrillThroughDomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), this, connectionInfo);
        }

        public override IEnumerable<IQueryPart> QueryParts => base.QueryParts.Concat(MeasureGroup.Maybe());
        #endregion
    }
}
