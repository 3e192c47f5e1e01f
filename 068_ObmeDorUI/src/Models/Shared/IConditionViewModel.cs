/*
 * Edits a condition tree by Guid: clauses are added, or inserted before a given node, and removed
 * in bulk. Nodes are grouped or ungrouped, and each group has its own logical operator.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.UI.Models.Shared
{
    [UsedInTypeScript]
    public interface IConditionViewModel
    {
        LogicalOperator GetLogicalOperator(Guid groupId);

        void SetLogicalOperator(Guid groupId, LogicalOperator logicalOperator);

        void Group(Guid groupId, IEnumerable<Guid> nodeIds);

        void Ungroup(Guid groupId);

        void AddClause(Guid newClauseId);

        void InsertClause(Guid clauseId, Guid beforeId);

        void RemoveClauses(IEnumerable<Guid> clauseIds);
    }
}
