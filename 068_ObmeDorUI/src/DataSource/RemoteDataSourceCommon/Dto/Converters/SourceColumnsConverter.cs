/*
 * Converts a whole list of received columns by delegating each column to the single-column
 * converter.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;
using ModellerDataSource = ObmeDor.DataSource;

[SingleInstance(As = new[] { typeof(ISourceColumnsConverter) })]
public class SourceColumnsConverter : ISourceColumnsConverter
{
    private readonly ISourceColumnConverter _sourceColumnConverter;

    public SourceColumnsConverter(
        ISourceColumnConverter sourceColumnConverter)
    {
        _sourceColumnConverter = sourceColumnConverter;
    }

    public IReadOnlyList<SourceColumn> FromSerializationModel(
        IReadOnlyList<Pelvazo.DataSourceProcess.Api.Dto.SourceColumn> columns)
    {
        // ToList converts eagerly and keeps the input order. An empty input yields an empty list,
        // and an exception on any column aborts the whole conversion.
        return columns.Select(_sourceColumnConverter.FromSerializationModel).ToList();
    }
}
