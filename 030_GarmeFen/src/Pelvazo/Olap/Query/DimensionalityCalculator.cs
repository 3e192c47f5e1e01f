/*
 * Works out which hierarchies a query part spans by building a small test MDX query around it,
 * running it through ADOMD, and reading hierarchy unique names off the first axis of the result.
 * GetTestMdx first appends a Head template with a count of 3 to the sets in the part. It then
 * either builds a two-axis query that sets the part beside its axis's set list, or asks a
 * DomGenerator for a test or filter-diagnostic query. Calculate works on a clone because
 * GetTestMdx mutates what it is given. The static CalculateDimensionality walks a query tree with
 * a container's post-traverse refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;
using Axis = Pelvazo.Query.QueryParts.Axis;
using Hierarchy = Pelvazo.Query.QueryParts.Hierarchy;
using Member = Pelvazo.Query.QueryParts.Member;
using Pelvazo.Utilities;

namespace Pelvazo.Olap.Query;

public class DimensionalityCalculator
{
    /// <summary>
    /// Passed on by Calculate to GetTestMdx, which hands it to the DomGenerator test-MDX methods.
    /// </summary>
    private readonly bool forPercolatingDynamicDimensionality;
    /// <summary>
    /// Query context; when it is a non-drillthrough AnalysisQuery, opposite-axis handling applies
    /// and an AnalysisDomGenerator is used.
    /// </summary>
    private readonly IMdxQuery mdxQuery;

    public DimensionalityCalculator(ICubeConnectionInfo connectionInfo, IMdxQuery query, bool forPercolatingDynamicDimensionality = false)
    {
        this.mdxQuery = query;
        this.forPercolatingDynamicDimensionality = forPercolatingDynamicDimensionality;
        Connection = connectionInfo;
    }

    public ICubeConnectionInfo Connection { get; }

    /// <summary>
    /// The calculator given to the container is built over a new AnalysisQuery, not over a query
    /// taken from the tree.
    /// </summary>
    public static void CalculateDimensionality(IQueryPart? rootQueryPart, ICubeConnectionInfo connection)
    {
        AnalysisQuery analysisQuery = new AnalysisQuery();

        DimensionalityCalculatorContainer container = new DimensionalityCalculatorContainer(new DimensionalityCalculator(connection, analysisQuery),
                                                                                            new Box<IQueryPart>(rootQueryPart!));
        bool containsCycle;
        // Only the post-traverse slot is filled; the cycle flag is not used here.
        QueryPartTraversal.RecurseOnQuery(rootQueryPart, null, null, null, container.RefreshDimensionalityPostTraverseProcess, null, out containsCycle);
    }

    /// <summary>
    /// Returns the hierarchy unique names the part spans, in the order the first result position
    /// lists them.
    /// </summary>
    public List<string> Calculate(IQueryPart queryPart)
    {
        // Cloning keeps the caller's part free of the Head templates GetTestMdx adds and of the
        // clearing on the next line.
        IQueryPart clonedQueryPart = queryPart.Clone<IQueryPart>();
        // The test query is built without the part's existing template instances.
        clonedQueryPart.IfIs<ITemplateAugmentable>(templateAugmentable => templateAugmentable.TemplateInstances.Clear());
        // Passing false selects the plain test MDX rather than the filter-diagnostic form.
        string dimensionalityQuery = GetTestMdx(clonedQueryPart, Connection!, mdxQuery, false, forPercolatingDynamicDimensionality);
        IAdomdDataManager dataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(Connection);

        try
        {
            return ExecuteDimensionalityQuery(dataManager, dimensionalityQuery);
        }
        catch (Exception ex)
        {
            // Only TypedTemplateInstance parts are diagnosed, using the original part rather than
            // the clone; with no diagnosis, or for other parts, the original exception is rethrown
            // with its stack intact.
            if (queryPart is TypedTemplateInstance typedTemplateInstance)
            {
                QueryPartDiagnosis? diagnosis = GarmeFen.Resources.Query.QueryDiagnosis.QueryPartExecutionValidator.CheckForExpectedErrors(typedTemplateInstance, ex);

                if (diagnosis != null)
                    throw new QueryPartDiagnosisException(diagnosis, ex);
            }

            throw;
        }
    }

    /// <summary>
    /// An empty first axis yields an empty list; otherwise each member of the first position gives
    /// one entry, so a position holding members of [Date].[Year] and [Product].[Category] returns
    /// those two hierarchy names.
    /// </summary>
    private static List<string> ExecuteDimensionalityQuery(IAdomdDataManager adomdDataManager, string dimensionalityQuery)
    {
        CellSet cellSet = adomdDataManager.ExecuteTest(dimensionalityQuery, "");

        if (cellSet.Axes[0].Positions.Count == 0)
            return new List<string>();

        string GetHierarchyUniqueName(Microsoft.AnalysisServices.AdomdClient.Member member) => member.MemberProperties["HIERARCHY_UNIQUE_NAME"].Value.ToString();

        return cellSet.Axes[0].Positions[0].Members.Cast<Microsoft.AnalysisServices.AdomdClient.Member>().Select(GetHierarchyUniqueName).ToList();
    }

    /// <summary>
    /// Mutates queryPart by adding Head templates, so callers that need the part unchanged must
    /// pass a clone.
    /// </summary>
    public static string GetTestMdx(IQueryPart queryPart, ICubeConnectionInfo connectionInfo,
                                    IMdxQuery query,
                                    bool queryPartInFilter,
                                    bool forPercolatingDynamicDimensionality = false)
    {
        bool headInserted;

        // The pre-traverse callback adds a Head template to each ISet node it visits; the
        // predicate matches ISet nodes.
        QueryPartTraversal.RecurseOnQuery(queryPart, null, null, TakeHeadOfSetPreTraverse, null,
                                          n => n is ISet, out headInserted);

        AnalysisQuery? analysisQuery = query as AnalysisQuery;
        // The opposite-axis path is taken only for an AnalysisQuery that is not a
        // DrillThroughAnalysisQuery.
        if (analysisQuery != null && analysisQuery is not DrillThroughAnalysisQuery)
        {
            TypedTemplateInstance? oppositeAxisReferenceQueryPart = GetOppositeAxisReferencingQueryPart(queryPart, analysisQuery);
            if (oppositeAxisReferenceQueryPart != null)
            {
                // With a set list found, a two-axis query is returned; without one, a part with
                // opposite-axis snapshots falls through to the generator path, and any other part
                // raises a diagnosis.
                SetList? oppositeAxisSetList = OppositeAxisSetList(analysisQuery, queryPart, oppositeAxisReferenceQueryPart);
                if (oppositeAxisSetList != null)
                {
                    return GetQueryPartWithOppositeAxisMdx(queryPart, connectionInfo, analysisQuery, oppositeAxisSetList);
                }
                else if (!oppositeAxisReferenceQueryPart.HasOppositeAxisSnapshots())
                    throw new QueryPartDiagnosisException(queryPart.Guid,
                                                          $"Couldn't find opposite axis for \"{queryPart.Name}\".",
                                                          GarmeFen.Resources.Query.QueryText.Error_OppositeIsRequired);
            }
        }

        // The cube name is bracketed for the generator, e.g. Sales becomes [Sales].
        string cubeName = "[" + connectionInfo.CubeName + "]";

        DomGenerator domGenerator = GetDomGenerator(connectionInfo, query);
        // Generic-formula generation holds only inside this scope, which is disposed once the MDX
        // string is returned.
        using (domGenerator.NewDomGeneratorScope(generateAsGenericFormula: true))
        {
            if (queryPartInFilter)
            {
                return domGenerator.GetQueryPartInFilterDiagnosticMdx(queryPart, cubeName, forPercolatingDynamicDimensionality);
            }
            else
            {
                return domGenerator.GetQueryPartTestMdx(queryPart, cubeName, forPercolatingDynamicDimensionality);
            }
        }
    }

    /// <summary>
    /// Returns the first part reached through RecurseOnQueryPartReferences that is a
    /// TypedTemplateInstance whose template either sets ReferencesOppositeAxis or has a field the
    /// instance leaves unpopulated whose string default contains the OppositeAxis token. The
    /// comparison with true turns a missing template into false.
    /// </summary>
    private static TypedTemplateInstance? GetOppositeAxisReferencingQueryPart(IQueryPart queryPart, AnalysisQuery analysisQuery)
    {
        TypedTemplateInstance? oppositeAxisReferencingQueryPart = analysisQuery
                                                                 .RecurseOnQueryPartReferences(queryPart,
                                                                                               qp =>
                                                                                               {
                                                                                                   if (qp is TypedTemplateInstance typedTemplateInstance)
                                                                                                   {
                                                                                                       ExpressionTemplate? expressionTemplate = typedTemplateInstance.TemplateInstance?.TemplateResource.ResourceForRead;
                                                                                                       return expressionTemplate is
                                                                                                                  {
                                                                                                                      ReferencesOppositeAxis: true
                                                                                                                  }
                                                                                                                  || expressionTemplate?.TemplateFields
                                                                                                                                      .Any(f => f.Value.DefaultValue is { HasValue: true, Value: string } &&
                                                                                                                                                f.Value.DefaultValue.Value.ToString()!.Contains(TemplateTokens.OppositeAxis) &&
                                                                                                                                                typedTemplateInstance.GetIsFieldUnpopulated(f.Key)) ==
                                                                                                                          true;
                                                                                                   }
                                                                                                   return false;
                                                                                               })
                                                                 .FirstOrDefault() as TypedTemplateInstance;
        return oppositeAxisReferencingQueryPart;
    }

    /// <summary>
    /// Both generator kinds get the cube definition from CubeDefinitionFactory for this connection.
    /// </summary>
    private static DomGenerator GetDomGenerator(ICubeConnectionInfo connectionInfo, IMdxQuery query)
    {
        DomGenerator domGenerator;
        if (query is AnalysisQuery analysisQuery)
        {
            domGenerator = new AnalysisDomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), analysisQuery, connection: connectionInfo);
        }
        else
            domGenerator = new DomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), query, connectionInfo);
        return domGenerator;
    }

    /// <summary>
    /// Builds a fresh query with Columns at index 0 and Rows at index 1, leaving the source query
    /// untouched.
    /// </summary>
    private static string GetQueryPartWithOppositeAxisMdx(IQueryPart queryPart,
                                                          ICubeConnectionInfo connectionInfo,
                                                          AnalysisQuery analysisQuery,
                                                          IQueryPart oppositeAxisSetList)
    {
        AnalysisQuery analysisQueryClone = new AnalysisQuery();
        analysisQueryClone.Axes.Add(new Axis(AxisEnum.Columns));
        analysisQueryClone.Axes.Add(new Axis(AxisEnum.Rows));

        // Trace: a set list named Columns gives oppositeAxisIndex 1 and currentAxisIndex 0, so the
        // set list and part go on Columns and Rows is filled from the source query; any other
        // name, including null, swaps the two.
        int oppositeAxisIndex = oppositeAxisSetList.Name?.Value == AxisEnum.Columns.ToString() ? 1 : 0;
        int currentAxisIndex = oppositeAxisIndex == 1 ? 0 : 1;

        // The wrapper lets the whole set list stand as one set entry on the current axis.
        analysisQueryClone.Axes[currentAxisIndex].Sets.Sets.Add(new QueryPartWrapper(oppositeAxisSetList));

        // An ISet is added as is, a SetList contributes its sets, and anything else must be an
        // ISetComponent or the cast throws.
        if (queryPart is ISet set)
        {
            analysisQueryClone.Axes[currentAxisIndex].Sets.Sets.Add(set!);
        }
        else if (queryPart is SetList queryPartSetList)
        {
            analysisQueryClone.Axes[currentAxisIndex].Sets.Sets.AddRange(queryPartSetList.Sets);
        }
        else
        {
            analysisQueryClone.Axes[currentAxisIndex].Sets.Sets.Add(new SetComponentContainerSet((ISetComponent)queryPart!));
        }

        // When the source query lacks that axis or it holds no sets, the opposite axis gets the
        // hierarchy GetFirstNonMatchingHierarchy picks for the distinct dimensionality of the
        // query's parts, so it is never empty.
        if (analysisQuery.Axes.Count <= oppositeAxisIndex || analysisQuery.Axes[oppositeAxisIndex].Sets.Sets.Count == 0)
        {
            IEnumerable<string> dimensionality = analysisQuery.RecurseOnQuery(qp => true).SelectMany(qp => qp.Dimensionality).Distinct();
            string firstHierarchy = CubeDefinitionFactory.GetCubeDef(connectionInfo).GetFirstNonMatchingHierarchy(dimensionality);
            analysisQueryClone.Axes[oppositeAxisIndex].Sets.Sets.Add(new SetComponentContainerSet(new Hierarchy(firstHierarchy)));
        }
        else
        {
            // Sets are cloned so the Head templates added next do not alter the source query's
            // axis.
            analysisQueryClone.Axes[oppositeAxisIndex].Sets.Sets.AddRange(analysisQuery.Axes[oppositeAxisIndex].Sets.Sets.Select(s => s.Clone<ISet>()));
            bool containsCycle;
            // The predicate skips the Axis node itself and applies Head only to the sets beneath
            // it.
            QueryPartTraversal.RecurseOnQuery(analysisQueryClone.Axes[oppositeAxisIndex],
                                              null, null, TakeHeadOfSetPreTraverse, null,
                                              n => !(n is Axis) && n is ISet, out containsCycle);
        }


        // Receives the plain cube name, not the bracketed form GetTestMdx builds.
        return analysisQueryClone.GetDimensionalityCalculationMdx(connectionInfo.CubeName, connectionInfo);
    }

    /// <summary>
    /// Parts that are not ISet are ignored; each call adds another instance, so running it twice on
    /// one set adds two Head templates.
    /// </summary>
    private static void TakeHeadOfSetPreTraverse(IQueryPart queryPart)
    {
        if (queryPart is ISet set)
        {
            // The cast assumes template creation for Head yields a SetTemplateInstance.
            SetTemplateInstance templateInstance = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Head);
            templateInstance.SetInstanceValue("@Count", 3d.ToQueryPart());
            set.TemplateInstances.Add(templateInstance);
        }
    }

    /// <summary>
    /// Starts from the referencing part, or from the first formula component when queryPart is a
    /// FormulaMember with components, and returns the last SetList in that part's ancestry, or null
    /// if there is none.
    /// </summary>
    private static SetList? OppositeAxisSetList(AnalysisQuery analysisQuery,
                                                IQueryPart queryPart,
                                                IQueryPart oppositeAxisReferencingQueryPart)
    {
        IQueryPart startingPointQueryPartForOppositeAxisSetList = oppositeAxisReferencingQueryPart;
        if (queryPart is FormulaMember formulaMember && formulaMember.Formula.Components.Any())
            startingPointQueryPartForOppositeAxisSetList = formulaMember.Formula.Components[0];
        SetList? oppositeAxisSetList = analysisQuery.GetAncestry(startingPointQueryPartForOppositeAxisSetList.Guid)
                                                    .OfType<SetList>()
                                                    .LastOrDefault();
        return oppositeAxisSetList;
    }
}
