/*
 * Builds the schema column that a calculation produces. The column's id, name and parent column
 * come from the settings, and its data type is the settings' final data type, or the default
 * string type when that is null. The two overloads do the same work for plain and for hydrated
 * settings.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    [SingleInstance(As = new[] { typeof(ICalculationSchemaColumnGenerator) })]
    public class CalculationSchemaColumnGenerator : ICalculationSchemaColumnGenerator
    {
        // Fallback type for a calculation that has no final data type yet.
        private static DataType DefaultDataType => StringDataType.Default;

        public IColumn GenerateSchemaColumn(ICalculationSettings calculationSettings)
        {
            return new Column(calculationSettings.OutputColumnId, calculationSettings.Name, DataType(calculationSettings), calculationSettings.ParentColumnId);
        }

        private static DataType DataType(ICalculationSettings calculationSettings)
        {
            return calculationSettings.FinalDataType() ?? DefaultDataType;
        }

        public IColumn GenerateSchemaColumn(IHydratedCalculationSettings calculationSettings)
        {
            return new Column(calculationSettings.OutputColumnId, calculationSettings.Name, DataType(calculationSettings), calculationSettings.ParentColumnId);
        }

        // The hydrated form exposes FinalDataType as a property rather than a method call, and
        // falls back to the same default.
        private static DataType DataType(IHydratedCalculationSettings calculationSettings)
        {
            return calculationSettings.FinalDataType ?? DefaultDataType;
        }
    }
}
