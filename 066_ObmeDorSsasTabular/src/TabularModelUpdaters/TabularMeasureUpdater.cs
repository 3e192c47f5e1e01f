/*
 * Brings a tabular table's measures into line with a list of modeller measures. First it removes
 * measures that CreatedByPelvazo selects through the annotator and whose names no longer appear in
 * the list. Then it finds or creates each modeller measure by name and overwrites its expression,
 * format string, visibility and annotation. Measures that the filter does not select are not
 * removed, but they are overwritten if a modeller measure has the same name.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters
{
    [SingleInstance(As = new[] {typeof(ITabularMeasureUpdater)})]
    public class TabularMeasureUpdater : ITabularMeasureUpdater
    {
        readonly ITabularAnnotator annotator;

        public TabularMeasureUpdater(ITabularAnnotator annotator)
        {
            this.annotator = annotator;
        }

        public void CreateOrUpdateMeasuresFromModel(IReadOnlyList<ModellerMeasure> modellerMeasures,
            Table table)
        {
            // remove obsolete measures
            table.Measures.CreatedByPelvazo(m => m.Annotations, annotator).Where(
                m => { return modellerMeasures.None(modellerMeasure => m.Name == modellerMeasure.Name); }).ForEach(
                    m => { table.Measures.Remove(m); });

            foreach (var modellerMeasure in modellerMeasures)
            {
                var measure = table.Measures.FindOrCreate(modellerMeasure.Name, CreateMeasure);
                UpdateModelMeasure(measure, modellerMeasure);
            }
        }

        void UpdateModelMeasure(Measure tabularMeasure, ModellerMeasure modellerMeasure)
        {
            tabularMeasure.Expression = modellerMeasure.Expression;
            tabularMeasure.FormatString = modellerMeasure.FormatString;
            // Hiding is an OR: a measure the modeller leaves visible still becomes hidden when its
            // table is hidden, e.g. false || true gives true.
            tabularMeasure.IsHidden = modellerMeasure.IsHidden || tabularMeasure.Table.IsHidden;
            // Records the modeller id in the annotations through the same annotator that the
            // removal step filters with.
            annotator.UpdatePelvazoCreatedAnnotation(tabularMeasure.Annotations, modellerMeasure.ModellerId);
        }

        static Measure CreateMeasure(string name)
        {
            return new Measure {Name = name};
        }
    }
}
