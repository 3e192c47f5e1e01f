/*
 * Declares two-way conversion between a domain ISubstring and the same transfer
 * FilterClauseExpression type that operands use.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

public interface ISubstringConverter {
	FilterClauseExpression ToSerializationModel(ISubstring substring);

	ISubstring FromSerializationModel(FilterClauseExpression expression);
}
