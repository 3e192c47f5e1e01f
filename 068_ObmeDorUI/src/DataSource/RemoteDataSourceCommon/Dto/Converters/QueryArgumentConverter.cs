/*
 * Translates filter query arguments into the data source process DTO. ToSerializationModel
 * dispatches through the argument's Accept to a private visitor, which picks the branch by the
 * argument's concrete kind, single or composite. Both branches run their values through the
 * injected source value converter and copy the format specifier.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Filter;
using DataSourceProcessApiDto = Pelvazo.DataSourceProcess.Api.Dto;
using ModellerFiltering = ObmeDor.UI.DataSource.RemoteDataSourceCommon;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(IQueryArgumentConverter) })]
public class QueryArgumentConverter : IQueryArgumentConverter
{
    private readonly ISourceValueConverter _sourceValueConverter;

    public QueryArgumentConverter(ISourceValueConverter sourceValueConverter)
    {
        _sourceValueConverter = sourceValueConverter;
    }

    public DataSourceProcessApiDto.QueryArgument ToSerializationModel(IQueryArgument argument)
    {
        // A fresh visitor is created per call; it holds only the shared converter, so no state
        // carries between calls.
        return argument.Accept(new QueryArgumentConverterVisitor(_sourceValueConverter));
    }

    private class QueryArgumentConverterVisitor : IQueryArgumentVisitor<DataSourceProcessApiDto.QueryArgument>
    {
        private readonly ISourceValueConverter _sourceValueConverter;

        public QueryArgumentConverterVisitor(ISourceValueConverter sourceValueConverter)
        {
            _sourceValueConverter = sourceValueConverter;
        }

        public DataSourceProcessApiDto.QueryArgument Visit(ModellerFiltering.QueryArgument queryArgument)
        {
            // A single value still goes out as a one-element Values sequence, with IsComposite
            // false telling the receiver it is not a list.
            return new DataSourceProcessApiDto.QueryArgument
            {
                IsComposite = false,
                Values = _sourceValueConverter.ToSerializationModel(queryArgument.Value).ToEnumerable(),
                FormatSpecifier = queryArgument.FormatSpecifier,
            };
        }

        public DataSourceProcessApiDto.QueryArgument Visit(CompositeQueryArgument queryArgument)
        {
            // Values is a deferred Select, so the converter runs when the DTO is enumerated, not
            // here. Three values give IsComposite true and three converted entries.
            return new DataSourceProcessApiDto.QueryArgument
            {
                IsComposite = true,
                Values = queryArgument.Values.Select(_sourceValueConverter.ToSerializationModel),
                FormatSpecifier = queryArgument.FormatSpecifier,
            };
        }
    }
}
