/*
 * Wraps stored calculation transform settings and turns each stored column calculation into a
 * hydrated object when it is read. The hydrated type is chosen by the calculation's kind: SQL
 * expression, time-zone conversion or template. Nothing is cached: every read of ColumnSettings or
 * GetColumnSettings builds new objects from the shared state. Changes made through AddSettings and
 * RemoveSettings therefore show up on the next read, and Dependencies collects pipeline references
 * from every hydrated column.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class HydratedCalculationTransformSettings : IHydratedCalculationTransformSettings
    {
        private CalculationTransformSettings state;
        private IPipelineReferenceFactory pipelineReferenceFactory;
        private ICalculationTemplates calculationTemplates;

        public HydratedCalculationTransformSettings(CalculationTransformSettings state, IPipelineReferenceFactory pipelineReferenceFactory, ICalculationTemplates calculationTemplates)
        {
            this.state = state;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.calculationTemplates = calculationTemplates;
        }

        /// <summary>
        /// Each enumeration rehydrates every column, so the list of references reflects the state
        /// at the time of enumeration.
        /// </summary>
        public IEnumerable<IPipelineReference> Dependencies => ColumnSettings.SelectMany(c => c.Dependencies);

        public IReadOnlyList<IHydratedCalculationSettings> ColumnSettings => state.ColumnSettings.Select(Hydrate).ToList();

        public IHydratedCalculationSettings? GetColumnSettings(ColumnId columnId)
        {
            var calculationSettings = state.GetColumnSettings(columnId);
            if (calculationSettings == null)
                return null;
            return Hydrate(calculationSettings);
        }

        public T? GetColumnSettings<T>(ColumnId columnId) where T : IHydratedCalculationSettings
        {
            // Casting through object allows the conversion to any T; a null result stays null, and
            // a column of another kind throws InvalidCastException.
            return (T) (object) GetColumnSettings(columnId);
        }

        public void AddSettings(ICalculationSettings state1)
        {
            state.AddSettings(state1);
        }

        public void RemoveSettings(ColumnId columnId)
        {
            state.RemoveSettings(columnId);
        }

        private IHydratedCalculationSettings Hydrate(ICalculationSettings calculation)
        {
            // Exactly one branch runs for each calculation, and the template branch creates a new
            // CalculationTemplateSettingHydrater on every call.
            return calculation.Match<IHydratedCalculationSettings>(
                sqlExpression => new HydratedSqlExpressionCalculationSettings(sqlExpression, pipelineReferenceFactory),
                timeZoneConversion => new HydratedTimeZoneConversionSettings(timeZoneConversion),
                template => new HydratedCalculationTemplateSettings(template, pipelineReferenceFactory, new CalculationTemplateSettingHydrater(pipelineReferenceFactory), calculationTemplates)
            );
        }
    }
}
