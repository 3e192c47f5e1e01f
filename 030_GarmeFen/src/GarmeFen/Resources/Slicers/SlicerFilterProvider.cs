/*
 * Exposes a slicer's selections as filters for one catalog. FilterComponentsForCatalog finds the
 * connection with a matching database name, refreshes the slicer's slice groups from all
 * connections, and groups the query's layer sets by dimensionality. Sets with no dimensionality
 * that are subcube filters become set-list filters. Every other group becomes a filter for the
 * slice group with the same connection and hierarchies. RunDiagnostics checks the slicer and each
 * applicable set list, and GetSlicerMember turns a member into a set component for slicing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers;

[Serializable]
public class SlicerFilterProvider : IFilterProvider
{
    private readonly Slicer _slicer;
    /// <summary>
    /// The delegate is invoked on each use, so the connection list is read fresh every time.
    /// </summary>
    private readonly ConnectionsDelegate _getConnections;

    public SlicerFilterProvider(Slicer slicer, ConnectionsDelegate getConnections)
    {
        _slicer = slicer;
        _getConnections = getConnections;
    }

    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
        var connection = ConnectionForCatalog(catalog);
        if (connection == null)
        {
            // An unknown catalog yields no filters and leaves the slicer's slice groups
            // unrefreshed.
            return Enumerable.Empty<IFilter>();
        }
        // Slice groups are refreshed before the available-set query is read, so the groups and
        // query reflect the current connections.
        _slicer.UpdateAvailableSliceGroups(_getConnections().ToList());

        var slicerQuery = _slicer.GetAvailableSetQuery(connection.Key());
        return SliceGroupFilters(_slicer, slicerQuery, connection, slicerQuery.Layers.Sets);
    }

    internal static List<IFilter> SliceGroupFilters(Slicer slicer, SlicerQuery slicerQuery,
                                                    ICubeConnectionInfo connection, IEnumerable<ISet> sliceGroupSets)
    {
        // A batch with empty dimensionality yields zero or more subcube filters. Every other batch
        // yields at most one slice group filter, and none when no slice group matches.
        return sliceGroupSets
               .BatchBy(s => new Dimensionality(s.Dimensionality))
               .SelectMany(setGroup => setGroup.Key.IsEmpty
                                           ? SubCubeFilters(slicerQuery, setGroup)
                                           : SliceGroupFilter(slicer, connection, setGroup))
               .ToList();
    }

    /// <summary>
    /// The cast relies on subcube filter sets being template instances whose default field holds a
    /// SetList.
    /// </summary>
    private static IEnumerable<IFilter> SubCubeFilters(SlicerQuery slicerQuery, IEnumerable<ISet> sets) =>
        sets.Where(s => s.IsSubCubeFilter())
            .Cast<SetTemplateInstance>()
            .Select(s => new SetListFilter((SetList)s.DefaultFieldInstanceValue, slicerQuery));

    private static Maybe<IFilter> SliceGroupFilter(Slicer slicer, ICubeConnectionInfo connection,
                                                   IGrouping<Dimensionality, ISet> setGroup)
    {
        return SliceGroupForSets(slicer, connection.Key(), setGroup.Key)
              .Select(sliceGroup => (IFilter) new SliceGroupFilter(slicer, sliceGroup, connection));
    }

    /// <summary>
    /// Hierarchy names must match in the same order, not just as a set.
    /// </summary>
    private static Maybe<SliceGroup> SliceGroupForSets(Slicer slicer, ConnectionKey connectionKey,
                                                       Dimensionality dimensionality) =>
        slicer.SliceGroups.FirstOrNone(g => g.ConnectionKey.Equals(connectionKey) &&
                                            g.DimensionalityUniqueNames.SequenceEqual(dimensionality.HierarchyUniqueNames));

    private ICubeConnectionInfo? ConnectionForCatalog(string catalog) => _getConnections().FirstOrDefault(c => c.DatabaseName == catalog);

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
        try
        {
            SlicerDiagnosticQueryEvaluator.RunDiagnostics(_slicer, connection);
            // Each applicable filter is cast to SetList by the foreach. Because
            // ThrowOnDiagnosisFailure is set, diagnosis stops at the first failing list.
            foreach (SetList setList in this.GetFiltersApplicableToCatalog(connection.DatabaseName))
            {
                var container = Query.QueryDiagnosis.QueryDiagnosisContainer.ForSetList(setList, connection);
                container.DoNotRecurseOnReferenceTemplates = true;
                container.ThrowOnDiagnosisFailure = true;
                container.Diagnose(setList);
            }
        }
        catch (QueryPartDiagnosisException qde)
        {
            // The exception is recorded on the slicer's query for that connection and then
            // rethrown with its original stack.
            _slicer.GetAvailableSetQuery(connection.Key()).LastDiagnosableException = qde;
            throw;
        }
    }

    /// <summary>
    /// Searches only the query sets whose dimensionality is exactly the member's hierarchy.
    /// </summary>
    public static ISetComponent GetSlicerMember(IPelvazoMember member, Pelvazo.Olap.Query.SlicerQuery query) =>
        GetSlicerMember(member, new SetList(query.SliceGroupSets(new Dimensionality(member.Hierarchy.ToEnumerable()))));

    public static ISetComponent GetSlicerMember(IPelvazoMember member, SetList sourceSets)
    {
        // A calculated member is resolved from existing query parts. The matching part is used if
        // it is a set component, otherwise the first ancestor that is. The result is cloned, and
        // the code throws when neither exists.
        if (QueryPart.IsPelvazoMemberUniqueName(member.UniqueName))
        {
            var existingQueryPart = QueryPart.FindQueryPart(sourceSets.Sets, member.UniqueName);

            return QueryPart.Clone(existingQueryPart as ISetComponent
                                   ?? QueryPartTraversal.GetAncestry(sourceSets, existingQueryPart).FirstOrDefault() as ISetComponent
                                   ?? throw new InvalidOperationException("Tried to slice on a calculated member that wasn't in the query."));
        }
        // Measures are built from the name alone. Other members also get their hierarchy added to
        // their dimensionality.
        if (member.IsMeasure())
        {
            return new Measure(member.UniqueName);
        }
        var slicerMember = new Member(member.UniqueName);
        slicerMember.Dimensionality.Add(member.Hierarchy);
        return slicerMember;
    }
}
