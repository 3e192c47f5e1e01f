/*
 * Turns the first selected header of a cell set into the cube actions available for its member.
 * The selected node is found in the current snapshot, and its member is resolved through the cube
 * definition for the resource's OLAP connection. A data manager built for that same connection
 * then supplies URL and report actions, each wrapped as a typed context action.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Presentation;
    using Pelvazo.Collections.Trees;
    using Pelvazo.CubeModel;
    using Pelvazo.Olap.Adomd;
    using Pelvazo.Query;
    using Pelvazo.Query.CubeModel;

    public class MemberActionContextActionProvider : IMemberActionContextActionProvider
    {
        private readonly IAdomdDataManagerFactory adomdDataManagerFactory;

        private readonly global::GarmeFen.Resources.CellSets.ICellSetSnapshotProvider snapshotProvider;

        public MemberActionContextActionProvider(IAdomdDataManagerFactory adomdDataManagerFactory, global::GarmeFen.Resources.CellSets.ICellSetSnapshotProvider snapshotProvider)
        {
            this.adomdDataManagerFactory = adomdDataManagerFactory;
            this.snapshotProvider = snapshotProvider;
        }
        public IEnumerable<AnalysisContextAction<IPelvazoAction>> MemberActions(CellSetSelectionContext context)
        {
            // Only the first header selection is used, and having none gives an empty result.
            global::GarmeFen.Resources.CellSets.NodeSelection nodeSelection = context.Selections.Headers.FirstOrDefault();
            if (nodeSelection == null)
            {
                return Enumerable.Empty<AnalysisContextAction<IPelvazoAction>>();
            }
            // The member's unique name is read from the snapshot node rather than from the
            // selection itself.
            var nTreeNode = this.snapshotProvider.GetSnapshot().FindNode(nodeSelection);
            var cubeConnectionInfo = ((OlapResource)context.ResourceInstance).Connection;
            // The null-conditional gives null when no cube definition is returned, so that case
            // falls into the empty result below.
            IPelvazoMember memberDef = CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo)?.GetMember(nTreeNode.NodeValue.Member.UniqueName);
            if (memberDef == null)
            {
                return Enumerable.Empty<AnalysisContextAction<IPelvazoAction>>();
            }
            // The combined flags request both URL and report actions in one call, and Select wraps
            // each action lazily as the result is enumerated.
            return this.adomdDataManagerFactory.GetAdomdDataManager(cubeConnectionInfo).GetMemberActions(memberDef.UniqueName, ActionTypes.Url | ActionTypes.Report).Select(
                (action) => new AnalysisContextAction<IPelvazoAction>(AnalysisContextActionType.CubeAction, action)
            );
        }
    }

    public class AnalysisContextAction
    {
        public AnalysisContextAction(AnalysisContextActionType type)
        {
            Type = type;
        }

        public AnalysisContextActionType Type { get; }
    }

    /// <summary>
    /// Adds a payload of any type to the action type held by the base class.
    /// </summary>
    public class AnalysisContextAction<T> : AnalysisContextAction
    {
        public AnalysisContextAction(AnalysisContextActionType type, T data)
            : base(type)
        {
            Data = data;
        }
        public T Data { get; }
    }
}
