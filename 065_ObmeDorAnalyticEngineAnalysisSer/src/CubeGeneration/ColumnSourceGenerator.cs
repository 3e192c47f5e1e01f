/*
 * Turns a model column into a column binding whose table id and column id both pass through the
 * identifiers generator's sanitizers. Registered as one shared instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    [SingleInstance(As = new[] { typeof(IColumnSourceGenerator) })]
    internal class ColumnSourceGenerator : IColumnSourceGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

        public ColumnSourceGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            _identifiersGenerator = identifiersGenerator;
        }

        // ColumnId is made by sanitizing the column's Name, not an id.
        public Binding Generate(CColumn column)
        {
            return new Binding(BindingType.ColumnBinding)
            {
                TableId = _identifiersGenerator.SanitizeTableId(column.TableId),
                ColumnId = _identifiersGenerator.SanitizeColumnId(column.Name)
            };
        }
    }
}
