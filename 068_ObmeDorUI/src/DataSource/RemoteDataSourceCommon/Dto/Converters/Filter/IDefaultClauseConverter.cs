/*
 * Declares a one-way conversion from a transfer ClauseGroup of DefaultClause into a domain
 * ClauseGroup of IDefaultClause. The alias makes DefaultClause mean the transfer type.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;
using DefaultClause = Pelvazo.DataSourceProcess.Api.Dto.Filter.DefaultClause;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

public interface IDefaultClauseConverter {
	ObmeDor.DataSource.Filter.ClauseGroup<IDefaultClause> FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<DefaultClause> clauseGroup);
}
