/*
 * Converts data types from the cube model and from the SQL graph model into Analysis Services cube
 * data types, using the same mapping for both sources. The class is registered as a single shared
 * instance, and it keeps no state.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using CubeDataType = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.CubeDataType;
using CubeModelDataType = ObmeDor.CubeModel.DataTypes.ICubeDataType;
using ObmeDor.CubeModel.DataTypes;
using ObmeDor.SqlGraph.DataTypes;
using SqlModelDataType = ObmeDor.SqlGraph.DataTypes.SqlDataType;
using ObmeDor.Core;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	[SingleInstance(As =new Type[] {typeof (ICubeDataTypeConverter)})]
	class CubeDataTypeConverter : ICubeDataTypeConverter
	{
		// Each branch of Match handles one source type. Integers become BigInt. Strings become
		// WChar and keep their length. Date-time and date values both become Date. Booleans become
		// Boolean. Numerics become Currency when the UseSsasCurrencyType switch is enabled and
		// Double when it is not. Binary throws InvalidOperationException.
		public CubeDataType ConvertToCubeDataType(CubeModelDataType dataType)
		{
			return dataType.Match(
					integerDataType => new CubeDataType(CubeModel.CubeDataType.BigInt),
					stringDataType => new CubeDataType(CubeModel.CubeDataType.WChar, stringDataType.Length),
					dateTimeDataType => new CubeDataType(CubeModel.CubeDataType.Date),
					numericDataType => new CubeDataType(ModellerCoreSwitch.UseSsasCurrencyType.Enabled ? CubeModel.CubeDataType.Currency : CubeModel.CubeDataType.Double),
					binaryDataType => { throw new InvalidOperationException("Binary is not supported"); },
					booleanDataType => new CubeDataType(CubeModel.CubeDataType.Boolean),
					dateDataType => new CubeDataType(CubeModel.CubeDataType.Date));
		}

		// This overload repeats the mapping above for SQL graph types, so a change to either
		// overload should be made to both to keep them consistent.
		public CubeDataType ConvertToCubeDataType(SqlModelDataType dataType)
		{
			return dataType.Match(
				integerDataType => new CubeDataType(CubeModel.CubeDataType.BigInt),
				stringDataType => new CubeDataType(CubeModel.CubeDataType.WChar, stringDataType.Length),
				dateTimeDataType => new CubeDataType(CubeModel.CubeDataType.Date),
				numericDataType => new CubeDataType(ModellerCoreSwitch.UseSsasCurrencyType.Enabled ? CubeModel.CubeDataType.Currency : CubeModel.CubeDataType.Double),
				binaryDataType => { throw new InvalidOperationException("Binary is not supported"); },
				booleanDataType => new CubeDataType(CubeModel.CubeDataType.Boolean),
				dateDataType => new CubeDataType(CubeModel.CubeDataType.Date));
		}
	}
}
