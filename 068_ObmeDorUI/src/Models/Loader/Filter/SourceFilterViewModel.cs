/*
 * Adapts a loader's filter settings to the shared condition view model. Clause and group view
 * models are rebuilt from the settings' root group on each read. Structural edits such as
 * grouping, adding, inserting and removing clauses are forwarded to the settings, so later reads
 * and lookups by id see the changed tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SourceClause = ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter.LoaderClause;
using SourceFilterSettings = ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter.LoaderFilterSettings;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step.Filter;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace ObmeDor.UI.Models.Loader.Filter
{
	public class SourceFilterViewModel : IConditionViewModel
	{
		private readonly SourceFilterSettings _filterSettings;

		public SourceFilterViewModel(SourceFilterSettings filterSettings)
		{
			_filterSettings = filterSettings;
		}

		/// <summary>
		/// Single throws if no clause, or more than one clause, has the given id.
		/// </summary>
		public SourceClauseViewModel this[Guid clauseId] => Clauses.Single(c => c.Id == clauseId);

		public IEnumerable<ClauseGroupViewModel> ClauseGroups
			=> _filterSettings.RootClauseGroup.ClauseGroups()
				.Select(BuildViewModel)
				.NotNull(); // we don't want to include the root clause group in the returned clause groups

		public IEnumerable<SourceClauseViewModel> Clauses
			=> _filterSettings.RootClauseGroup.Clauses()
				.Select(BuildViewModel);

		public LogicalOperator GetLogicalOperator(Guid groupId)
		{
			return GetClauseGroup(groupId).LogicalOperator;
		}

		public void SetLogicalOperator(Guid groupId, LogicalOperator logicalOperator)
		{
			GetClauseGroup(groupId).LogicalOperator = logicalOperator;
		}

		/// <summary>
		/// The root group is filtered out of ClauseGroups, so passing the root's id finds nothing
		/// and Single throws.
		/// </summary>
		private ClauseGroupViewModel GetClauseGroup(Guid groupId)
		{
			return ClauseGroups.Single(c => c.Id == groupId);
		}

		private SourceClauseViewModel BuildViewModel(SourceClause clause)
		{
			// Path holds the ids of the clause's parents in the reverse of the order Parents
			// returns them, with the root group removed. A clause sitting directly under the root
			// therefore gets an empty path.
			var path = clause.Parents().Reverse().Where(p => p != _filterSettings.RootClauseGroup).Select(p => p.Id).ToList();
			return new SourceClauseViewModel(clause, path);
		}

		private ClauseGroupViewModel BuildViewModel(IMutableClauseGroup<SourceClause> clauseGroup)
		{
			// The null return is what NotNull in ClauseGroups filters out.
			if (clauseGroup == _filterSettings.RootClauseGroup)
			{
				return null;
			}

			// Every non-root group is wrapped as a LoaderClauseGroupViewModel over the same
			// mutable group, so setting its LogicalOperator changes the settings.
			return new LoaderClauseGroupViewModel(clauseGroup);
		}

		/// <summary>
		/// These edits need no refresh step, because every read rebuilds its view models from the
		/// settings.
		/// </summary>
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
