/*
 * Declares a generic converter between the domain ClauseGroup and the transfer ClauseGroup. The
 * caller supplies the per-clause conversion as a delegate, so this contract only covers the group
 * structure.
 */
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

public interface IDataSourceFilterClauseGroupConverter {
	Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<TClauseDto> ToSerializationModel<TClause, TClauseDto>(ClauseGroup<TClause> clauseGroup, System.Func<TClause, TClauseDto> convertClause) where TClause : IFilterNode<TClause>;

	/// <summary>
	/// TClause must be a filter node over itself. The delegate here runs in the reverse direction,
	/// from DTO back to domain clause.
	/// </summary>
	ClauseGroup<TClause> FromSerializationModel<TClause, TClauseDto>(Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<TClauseDto> clauseGroup, System.Func<TClauseDto, TClause> convertClause) where TClause : IFilterNode<TClause>;
}
