using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums
{
	/// <summary>
	/// A row containing data for an enum
	/// </summary>
	/// <param name="Caption">The caption for the enum</param>
	/// <param name="Value">The value for the enum</param>
	public record EnumRow(DataTypeWithValue Caption, DataTypeWithValue Value)
	{
	}
}
