/*
 * Rebuilds pipeline analytics from its serialized form and back by handing each of its five parts
 * (dimension, measure group, column, primary-key reference and tabular measure analytics) to its
 * own injected converter. The column and tabular parts are keyed dictionaries in the domain and
 * plain lists when serialized, so the helper methods turn lists into dictionaries on load and
 * dictionaries into lists on save. Tabular entries lose their dictionary keys when saved and get
 * them back from each measure's Id on load.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof (IPipelineAnalyticsConverter) })]
public class PipelineAnalyticsConverter : ReferenceTypeConverter<IPipelineAnalytics, SPipelineAnalytics>, IPipelineAnalyticsConverter {
    public PipelineAnalyticsConverter (
    IMeasureGroupAnalyticsConverter measureGroupAnalyticsConverter,
    IDimensionAnalyticsConverter dimensionAnalyticsConverter,
    IColumnAnalyticsConverter columnAnalyticsConverter,
    ILocalColumnReferenceConverter localColumnReferenceConverter,
    ITabularDaxMeasureAnalyticsConverter tabularDaxMeasureAnalyticsConverter) {
        _measureGroupAnalyticsConverter = measureGroupAnalyticsConverter;
        _dimensionAnalyticsConverter = dimensionAnalyticsConverter;
        _columnAnalyticsConverter = columnAnalyticsConverter;
        _localColumnReferenceConverter = localColumnReferenceConverter;
        _tabularDaxMeasureAnalyticsConverter = tabularDaxMeasureAnalyticsConverter;
    }

    // One converter per nested part, supplied through the constructor and never reassigned.
    private readonly IMeasureGroupAnalyticsConverter _measureGroupAnalyticsConverter;
    private readonly IDimensionAnalyticsConverter _dimensionAnalyticsConverter;
    private readonly IColumnAnalyticsConverter _columnAnalyticsConverter;
    private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;
    private readonly ITabularDaxMeasureAnalyticsConverter _tabularDaxMeasureAnalyticsConverter;

    protected override IPipelineAnalytics ToDomainModelWhenNotNull (SPipelineAnalytics serializationModel) {
        var pkeyColumnReference = serializationModel.PrimaryKeyColumnReference;

        return new PipelineAnalytics (
            _dimensionAnalyticsConverter.ToDomainModel (serializationModel.DimensionAnalytics), 
            _measureGroupAnalyticsConverter.ToDomainModel (serializationModel.MeasureGroupAnalytics),
            CreateColumnAnalytics (serializationModel.ColumnAnalytics),
            _localColumnReferenceConverter.ToDomainModel (pkeyColumnReference),
            CreateTabularAnalytics (serializationModel.TabularAnalytics)
            );
    }
            

    // Column converter results are nullable key/value pairs; null results are dropped and each
    // remaining pair becomes an entry keyed by ColumnId. For example, three serialized entries
    // where one converts to null give a two-entry dictionary, while two entries with the same
    // ColumnId make ToDictionary throw.
    private IDictionary<ColumnId, IColumnAnalytics> CreateColumnAnalytics (IEnumerable<SColumnAnalytics> domainModel) {
        return domainModel
            .Select (serializationModel => _columnAnalyticsConverter.ToDomainModel (serializationModel))
            .Where (nkv => nkv is not null)
            .Select (nkv => nkv.Value)
            .ToDictionary (kv => kv.Key, kv => kv.Value)
            ;
    }

    // Keys each converted measure by its own Id; unlike the column path no null results are
    // filtered out here, and a repeated Id makes ToDictionary throw.
    private Dictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> CreateTabularAnalytics (IList<STabularAnalytics> tabularAnalytics) {
        return tabularAnalytics 
            .Select (serializationModel => _tabularDaxMeasureAnalyticsConverter.ToDomainModel
            (serializationModel))
            .ToDictionary (dax => dax.Id);
    }        

    protected override SPipelineAnalytics ToSerializationModelWhenNotNull (IPipelineAnalytics domainModel) {
        var pkeyColumnReference = domainModel.PrimaryKeyColumnReference;
           
        // Both collections are materialised with ToList so the serialized object holds lists
        // rather than lazy queries over the domain dictionaries.
        return new SPipelineAnalytics {
            DimensionAnalytics = _dimensionAnalyticsConverter.ToSerializationModel (domainModel.DimensionAnalytics), 
            MeasureGroupAnalytics = _measureGroupAnalyticsConverter.ToSerializationModel (domainModel.MeasureGroupAnalytics),
            ColumnAnalytics =  CreateColumnAnalyticsSettings (domainModel.ColumnAnalytics).ToList (),
            PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel (pkeyColumnReference),
            TabularAnalytics = CreateTabularAnalyticsSettings (domainModel.TabularAnalytics).ToList ()
        };           
    }      

    // Each whole ColumnId/analytics pair is passed to the column converter, and the load path
    // rebuilds the dictionary keys from the pairs that converter returns.
    private IEnumerable<SColumnAnalytics> CreateColumnAnalyticsSettings (IDictionary<ColumnId, IColumnAnalytics> columnAnalytics) {
        return columnAnalytics.Select (c => _columnAnalyticsConverter.ToSerializationModel (c));
    }

    // Only the values are written, in the dictionary's enumeration order; the keys are recovered
    // on load from each measure's Id in CreateTabularAnalytics.
    private IEnumerable<STabularAnalytics> CreateTabularAnalyticsSettings (IDictionary<DaxMeasureId, ITabularDaxMeasureAnalytics> tabularAnalytics) {
        return tabularAnalytics.Values
            .Select (domainModel => _tabularDaxMeasureAnalyticsConverter.ToSerializationModel (domainModel))
            ;
    }
}
