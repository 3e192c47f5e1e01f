/*
 * Exposes a filter step's clause tree to the UI as flat sequences of clause and group view models.
 * These are rebuilt from the settings' root group every time the properties are enumerated.
 * Structural edits (grouping, ungrouping, adding, inserting, removing clauses) are forwarded by id
 * to the settings object. The root group is never surfaced as a group view model, and it never
 * appears in a clause's group path. Reading or writing a logical operator first finds the group's
 * view model by id, which then reaches the underlying group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Step.Filter
{
    [UsedInTypeScript]
    public class FilterViewModel : IConditionViewModel
    {
        private readonly FilterSettings _filterSettings;
        private readonly IPipelineTableSchema _schema;

        public FilterViewModel(FilterSettings filterSettings, IPipelineTableSchema schema)
        {
            _filterSettings = filterSettings;
            _schema = schema;
        }

        /// <summary>
        /// Single throws when no clause, or more than one, has this id; every lookup builds new
        /// view models.
        /// </summary>
        public ClauseViewModel this[Guid clauseId] => Clauses.Single(c => c.Id == clauseId);

        /// <summary>
        /// The root group maps to null in BuildViewModel and NotNull is applied afterwards, so only
        /// nested groups are meant to be listed.
        /// </summary>
        public IEnumerable<ClauseGroupViewModel> ClauseGroups => _filterSettings.RootClauseGroup.ClauseGroups().Select(BuildViewModel).NotNull();

        public IEnumerable<ClauseViewModel> Clauses => _filterSettings.RootClauseGroup.Clauses().Select(BuildViewModel);

        public LogicalOperator GetLogicalOperator(Guid groupId)
        {
            return GetClauseGroup(groupId).LogicalOperator;
        }

        public void SetLogicalOperator(Guid groupId, LogicalOperator logicalOperator)
        {
            GetClauseGroup(groupId).LogicalOperator = logicalOperator;
        }

        private ClauseGroupViewModel GetClauseGroup(Guid groupId)
        {
            // Single throws for an unknown id, for the root group's id (it is not listed) or for a
            // duplicated id.
            return ClauseGroups.Single(c => c.Id == groupId);
        }

        private ClauseViewModel BuildViewModel(Clause clause)
        {
            // The clause's parents are reversed and the root group is dropped, leaving the ids of
            // the nested groups it sits in; a clause directly under the root gets an empty list.
            var groupIds = clause.Parents().Reverse().Where(p => p != _filterSettings.RootClauseGroup).Select(p => p.Id).ToList();
            return new ClauseViewModel(clause, groupIds, _schema);
        }

        private ClauseGroupViewModel? BuildViewModel(IMutableClauseGroup<Clause> clauseGroup)
        {
            // The root group is matched with ==; returning null keeps it out of ClauseGroups.
            if (clauseGroup == _filterSettings.RootClauseGroup)
            {
                return null;
            }
            return new ClauseClauseGroupViewModel(clauseGroup);
        }

        public void Group(Guid groupId, IEnumerable<Guid> nodeIds)
        {
            _filterSettings.Group(groupId, nodeIds);
        }

        public void Ungroup(Guid groupId)
        {
            _filterSettings.Ungroup(groupId);
        }

        public void AddClause(Guid newClauseId)
        {
            _filterSettings.AddClause(newClauseId);
        }

        public void InsertClause(Guid clauseId, Guid beforeId)
        {
            _filterSettings.InsertClause(clauseId, beforeId);
        }

        public void RemoveClauses(IEnumerable<Guid> clauseIds)
        {
            _filterSettings.RemoveClauses(clauseIds);
        }
    }
}
