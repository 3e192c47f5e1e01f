/*
 * Declares the operations on one cube connection: cube definition details, metadata lookups for
 * dimensions, hierarchies, levels, members, measures, named sets and actions, and query execution.
 * Queries return the wrapped cell-set interface. ExecuteTest is the exception and returns the
 * ADOMD CellSet that the alias above binds. KPI queries go through ExecuteKpi with either a query
 * string plus a NumberFormat or a cacheable KPI query object.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Kpis;
using CellSet = Microsoft.AnalysisServices.AdomdClient.CellSet;
using Pelvazo.Query.CubeModel;
using System.Runtime.CompilerServices;

namespace Pelvazo.Olap.Adomd
{
    public interface IAdomdDataManager
    {
        string CubeDefName { get; }
        string CubeDefCaption { get; }
        string CubeDefDescription { get; }

        ICubeConnectionInfo ConnectionInfo { get; }
        Version ServerVersion { get; }

        IReadOnlyList<IPelvazoCube> GetCubes();
        IEnumerable<IPelvazoDimension> GetDimensions();        
        IEnumerable<IPelvazoHierarchy> GetHierarchies(string dimensionUniqueName);
        IPelvazoHierarchy GetHierarchy(string hierarchyUniqueName);
        string GetDimensionForHiddenAttribute(string attributeUniqueName);

        IEnumerable<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName);
        IEnumerable<IPelvazoMeasure> GetMeasures();

        /// <summary>
        /// Takes no level number, unlike the method of the same name on the dimension-tree data
        /// manager.
        /// </summary>
        IEnumerable<IPelvazoMember> GetMembersForLevel(
            string levelUniqueName, 
            int maxMemberCount,
            Search search);

        IPelvazoMember GetMember(string uniqueName);
        Tuple<string, string> GetMemberCaptionAndDescription(string uniqueName);

        IEnumerable<IPelvazoMemberProperty> GetMemberProperties(string levelUniqueName);
        Dictionary<string, string> GetMemberPropertyValues(string uniqueName);

        IEnumerable<IPelvazoMember> GetMembersForParent(string parentUniqueName, int maxMemberCount, Search search);

        string GetDefaultMeasure();

        /// <summary>
        /// Unlike the execute methods below, caller here has no CallerMemberName attribute, so
        /// omitting it passes an empty string instead of the calling member's name.
        /// </summary>
        CellSet ExecuteTest(string mdxQuery, string caller = "");

        void EnsureCanQueryCube(string cubeName);
        bool CanQueryUniqueName(string cubeName, string elementName);
        IPelvazoLevel GetLevel(string levelUniqueName);
        IPelvazoMeasure GetMeasure(string uniqueName);
        IPelvazoMeasureGroup GetMeasureGroup(string name);
        IPelvazoNamedSet GetNamedSet(string name);
        IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName);
        /// <summary>
        /// ActionTypes is a flags enum, so the argument may combine several kinds, for example
        /// ActionTypes.All. GetDrillThroughActions takes no type argument.
        /// </summary>
        IEnumerable<IPelvazoAction> GetMemberActions(string memberUniqueName, ActionTypes actionType);
        IEnumerable<IPelvazoAction> GetDrillThroughActions(string memberExpression);
        IEnumerable<IPelvazoAction> GetCellActions(string memberExpression, ActionTypes actionType);
        /// <summary>
        /// When caller is omitted, C# fills it with the calling member's name. details is marked
        /// CanBeNull.
        /// </summary>
        IPelvazoCellSet Execute(
            string mdxQuery, 
            [CanBeNull]
            CubeQueryDetails details,
            [CallerMemberName] string caller = "");

        IPelvazoCellSet Execute(
            IMdx<IPelvazoCellSet> mdxQuery, 
            [CanBeNull] 
            CubeQueryDetails details,
            [CallerMemberName] string caller = "");

        IKpiResult ExecuteKpi(
            string mdxQuery,
            NumberFormat desiredFormat,
            [CallerMemberName] string caller = "");

        IKpiResult ExecuteKpi(
            CacheableKpiMdx mdxQuery,
            [CallerMemberName] string caller = "");

        IsLeafResult GetIsLeaf(string memberUniqueName);

        LeafValueResult GetDateMemberFirstLeafValues(IEnumerable<string> memberUniqueNames);

        IPelvazoMember GetMemberForDate(string targetLevelUniqueName, string dateMemberUniqueName);
    }
}
