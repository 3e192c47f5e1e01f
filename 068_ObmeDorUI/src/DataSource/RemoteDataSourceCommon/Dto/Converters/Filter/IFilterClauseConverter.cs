/*
 * Declares two-way conversion between domain IClause and transfer FilterClause, both for single
 * clauses and for whole groups.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

public interface IFilterClauseConverter {
	FilterClause ToSerializationModel(IClause clause);

	IClause FromSerializationModel(FilterClause clause);

	/// <summary>
	/// The group overloads spell out full namespaces because both imported namespaces define
	/// ClauseGroup.
	/// </summary>
	Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<FilterClause> ToSerializationModel(ObmeDor.DataSource.Filter.ClauseGroup<IClause> clauseGroup);

	ObmeDor.DataSource.Filter.ClauseGroup<IClause> FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<FilterClause> clauseGroup);
}
