/*
 * Gathers all localizable strings of a pipeline in a fixed order. Per-column strings come first,
 * then measure group analytics and dimension analytics, then cube, many-to-many and reference
 * relationship strings. Each kind is delegated to its own provider, and this class only flattens
 * the results into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IPipelineLocalizationProvider) })]
    class PipelineLocalizationProvider : IPipelineLocalizationProvider
    {
        private readonly IColumnLocalizationProvider columnLocalizationProvider;
        private readonly IRelationshipLocalizationProvider relationshipLocalizationProvider;
        private readonly IDimensionLocalizationProvider dimensionLocalizationProvider;
        private readonly IMeasureGroupLocalizationProvider measureGroupLocalizationProvider;

        public PipelineLocalizationProvider(IColumnLocalizationProvider columnLocalizationProvider, IRelationshipLocalizationProvider relationshipLocalizationProvider, IDimensionLocalizationProvider dimensionLocalizationProvider, IMeasureGroupLocalizationProvider measureGroupLocalizationProvider)
        {
            this.columnLocalizationProvider = columnLocalizationProvider;
            this.relationshipLocalizationProvider = relationshipLocalizationProvider;
            this.dimensionLocalizationProvider = dimensionLocalizationProvider;
            this.measureGroupLocalizationProvider = measureGroupLocalizationProvider;
        }

        // This is an iterator method, so nothing runs until the result is enumerated, and each
        // enumeration calls every provider again.
        public IEnumerable<LocalizableString> LocalizableStrings(IPipeline pipeline)
        {
            foreach (var column in pipeline.Schema.Columns)
            {
                foreach (var localizableString in columnLocalizationProvider.LocalizableStrings(pipeline, column))
                {
                    yield return localizableString;
                }
            }

            // Measure group strings come before dimension strings; changing this order changes the
            // order consumers receive.
            foreach (var localizableString in measureGroupLocalizationProvider.LocalizableStrings(pipeline
                .Analytics.MeasureGroupAnalytics))
            {
                yield return localizableString;
            }

            foreach (var localizableString in dimensionLocalizationProvider.LocalizableStrings(pipeline
                .Analytics.DimensionAnalytics))
            {
                yield return localizableString;
            }

            // Each method group binds to the RelationshipStrings overload that matches the element
            // type of its collection.
            foreach (var localizableString in pipeline.CubeRelationships.SelectMany(RelationshipStrings))
            {
                yield return localizableString;
            }

            foreach (var localizableString in pipeline.ManyToManyRelationships.SelectMany(RelationshipStrings))
            {
                yield return localizableString;
            }

            foreach (var localizableString in pipeline.ReferenceRelationships.SelectMany(RelationshipStrings))
            {
                yield return localizableString;
            }
        }

        // The three overloads forward with the static relationship type intact, so the call on
        // relationshipLocalizationProvider binds at compile time to that provider's overload for
        // the specific relationship interface.
        private IEnumerable<LocalizableString>RelationshipStrings(ICubeRelationship r)
        {
            return relationshipLocalizationProvider.LocalizableStrings(r);
        }
        
        private IEnumerable<LocalizableString>RelationshipStrings(IManyToManyRelationship r)
        {
            return relationshipLocalizationProvider.LocalizableStrings(r);
        }

        private IEnumerable<LocalizableString>RelationshipStrings(IReferenceRelationship r)
        {
            return relationshipLocalizationProvider.LocalizableStrings(r);
        }
    }
}
