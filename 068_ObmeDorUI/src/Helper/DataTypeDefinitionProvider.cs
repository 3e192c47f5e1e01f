/*
 * Yields the fixed set of data type definitions for the UI, in this order: boolean, date,
 * date-time, integer and numeric without a length, then binary and string with a maximum length.
 * Being an iterator, each enumeration builds new view model instances.
 */
using System.Collections.Generic;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Shared;
using DataType = ObmeDor.UI.Models.Shared.DataType;

namespace ObmeDor.UI.Helper
{
	internal static class DataTypeDefinitionProvider
	{
		public static IEnumerable<IDataTypeDefinitionViewModel> DataTypeDefinitions
		{
			get
			{
				yield return new NonVariableLengthDataTypeDefinitionViewModel(DataType.Boolean);
				yield return new NonVariableLengthDataTypeDefinitionViewModel(DataType.Date);
				yield return new DateTimeDataTypeDefinitionViewModel();
				yield return new NonVariableLengthDataTypeDefinitionViewModel(DataType.Integer);
				yield return new NonVariableLengthDataTypeDefinitionViewModel(DataType.Numeric);
				// Binary is capped at 4000. String takes its cap from the SQL graph's default
				// string length.
				yield return new VariableLengthDataTypeDefinitionViewModel(DataType.Binary, 4000);
				yield return new VariableLengthDataTypeDefinitionViewModel(DataType.String, StringDataType.Default.Length);
			}
		}
	}
}
