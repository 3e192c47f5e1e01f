/*
 * Wraps a cube relationship state object: mappings, flags and the history revision inference
 * column are read from and written to that state, so anything else holding the same state sees
 * every change. Remote columns are the primary keys of the mappings in order. Local columns are
 * the matching foreign keys, followed by the inference column only when it has a column id and the
 * judge says this relationship points at a history pipeline.
 */
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

[DebuggerDisplay("{PrimaryKeyReference.Name} ({Name})")]
[CannotApplyEqualityOperator]
public class CubeRelationship : Relationship, ICubeRelationship
{
	private readonly ICubeRelationshipState _state;
	private readonly IHistoryRelationshipJudge _historyRelationshipJudge;

	public CubeRelationship(ICubeRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory,
		IHistoryRelationshipJudge historyRelationshipJudge)
		: base(state, pipelineReferenceFactory)
	{
		_state = state;
		_historyRelationshipJudge = historyRelationshipJudge;
	}

	public IReadOnlyList<ICubeRelationshipMapping> Mappings => _state.Mappings;

	public void AddMapping(ICubeRelationshipMapping mapping) => _state.AddMapping(mapping);

	public void RemoveMapping(Guid id) => _state.RemoveMapping(id);

	public void ClearMappings() => _state.ClearMappings();

	/// <summary>
	/// Returns the foreign key of the first mapping whose primary key has this column id, or null
	/// when no mapping matches or the list is empty.
	/// </summary>
	public ColumnId GetRelatedForeignKey(ColumnId primaryKey)
		=> Mappings.FirstOrDefault(m => m.PrimaryKey.ColumnId == primaryKey)?.ForeignKey.ColumnId;

	public ILocalColumnReference HistoryRevisionInferenceColumn
	{
		get => _state.HistoryRevisionInferenceColumn;
		set => _state.HistoryRevisionInferenceColumn = value;
	}

	public bool IsActive
	{
		get => _state.IsActive;
		set => _state.IsActive = value;
	}

	public bool IsAttributeRelationship
	{
		get => _state.IsAttributeRelationship;
		set => _state.IsAttributeRelationship = value;
	}

	public RelationshipCardinality? Cardinality
	{
		get => _state.Cardinality;
		set => _state.Cardinality = value;
	}

	public override IReadOnlyList<ILocalColumnReference> LocalColumns()
	{
		// When the inference column qualifies, this list is one longer than RemoteColumns, so the
		// two lists line up by index only over the mappings.
		return Mappings.Select(m => m.ForeignKey).Concat(ValidHistoryRevisionInferenceColumnReference).ToArray();
	}

	public override IReadOnlyList<IRemoteColumnReference> RemoteColumns()
	{
		return Mappings.Select(m => m.PrimaryKey).ToArray();
	}

	/// <summary>
	/// Empty when the column is null, its id is null, or the judge says no. The judge is asked
	/// again on every read, so the result follows changes to the state.
	/// </summary>
	private Maybe<ILocalColumnReference> ValidHistoryRevisionInferenceColumnReference =>
		HistoryRevisionInferenceColumn.Maybe().Where(r =>
			r.ColumnId != null && _historyRelationshipJudge.IsRelationshipToHistoryPipeline(this));
}
