/*
 * Turns model measures into cube Measure objects, with one path for column-based measures and one
 * for row-count measures. Both paths sanitize the id and name through the identifiers generator,
 * set visibility from IsHidden and build translations. They differ in how the data type, source
 * binding and aggregate function are chosen. Column measures take their types from the converter
 * and their aggregation from the measure. Count measures are fixed to Integer with Count
 * aggregation over a table row binding.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModelBuilders;
using ObmeDor.CubeModel;
using AnalysisServicesDataType = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.CubeDataType;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal class MeasureGenerator : IMeasureGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
        private readonly ITranslationGenerator translationGenerator;
        private readonly IColumnSourceGenerator columnSourceGenerator;
        private readonly ICubeDataTypeConverter converter;
        /// <summary>
        /// A fixed format string given to every count measure; column measures use their own
        /// FormatString instead.
        /// </summary>
        private const string CountFormatString = "#";

        public MeasureGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
                                ITranslationGenerator translationGenerator,
                                IColumnSourceGenerator columnSourceGenerator,
                                ICubeDataTypeConverter converter)
        {
            this.identifiersGenerator = identifiersGenerator;
            this.translationGenerator = translationGenerator;
            this.columnSourceGenerator = columnSourceGenerator;
            this.converter = converter;
        }

        public Measure GenerateColumnMeasure(CColumnMeasure measure)
        {
            // Converted once and used twice: as the source column type and, unless overridden by
            // the aggregation, as the measure type.
            var measureDataType = converter.ConvertToCubeDataType(measure.Column.DataType);

            return new()
            {
                Id = identifiersGenerator.SanitizeMeasureId(measure.Id),
                Name = identifiersGenerator.SanitizeMeasureName(measure.Name),
                Description = measure.Description?.DefaultValue,
                DataType = GetMeasureDataType(measure, measureDataType),
                Source = new()
                {
                    DataType = measureDataType.DataType,
                    Source = columnSourceGenerator.Generate(measure.Column),
                    InvalidXmlCharacters = InvalidXmlCharacters.Remove
                },
                FormatString = measure.FormatString,
                Visible = !measure.IsHidden,
                AggregateFunction = measure.AggregationType.GetAnalysisServicesType(),
                Translations = translationGenerator.GenerateTranslations(measure.Caption, measure.Description)
            };
        }

        /// <summary>
        /// Count measures carry no description, so Description stays unset and the translations
        /// receive null for it.
        /// </summary>
        public Measure GenerateCountMeasure(CountMeasure measure) =>
            new()
            {
                Id = identifiersGenerator.SanitizeMeasureId(measure.Id),
                Name = identifiersGenerator.SanitizeMeasureName(measure.Name),
                DataType = AnalysisServicesDataType.Integer,
                Source = new()
                {
                    DataType = AnalysisServicesDataType.Integer,
                    Source = GetRowBinding(measure)
                },
                FormatString = CountFormatString,
                Visible = !measure.IsHidden,
                AggregateFunction = AggregateFunction.Count,
                Translations = translationGenerator.GenerateTranslations(measure.Caption, null)
            };

        /// <summary>
        /// The binding names only the sanitized table id, so the count is taken over table rows
        /// rather than over a column.
        /// </summary>
        private Binding GetRowBinding(CountMeasure measure) =>
            new(BindingType.RowBinding)
            {
                TableId = identifiersGenerator.SanitizeTableId(measure.TableId),
            };

        /// <summary>
        /// A distinct count yields whole numbers, so the measure type is Integer whatever the
        /// column type. Every other aggregation keeps the converted column type.
        /// </summary>
        private static AnalysisServicesDataType GetMeasureDataType(CColumnMeasure measure, CubeDataType dataType) =>
            measure.AggregationType == CMeasureAggregationType.DistinctCount ? AnalysisServicesDataType.Integer : dataType.DataType;
    }
}
