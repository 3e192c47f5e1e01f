/*
 * Declares two-way conversion between a domain filter operand and the transfer
 * FilterClauseExpression.
 */
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

public interface IOperandConverter {
	FilterClauseExpression ToSerializationModel(IOperand expression);

	IOperand FromSerializationModel(FilterClauseExpression expression);
}
