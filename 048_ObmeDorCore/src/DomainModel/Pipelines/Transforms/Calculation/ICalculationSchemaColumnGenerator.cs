/*
 * Makes a schema column from calculation settings, given in either their plain or their hydrated
 * form.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationSchemaColumnGenerator
    {
        IColumn GenerateSchemaColumn(ICalculationSettings calculationSettings);

        IColumn GenerateSchemaColumn(IHydratedCalculationSettings calculationSettings);
    }
}
