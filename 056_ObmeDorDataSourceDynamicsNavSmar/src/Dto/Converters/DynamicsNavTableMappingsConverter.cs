using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters
{
    /// <summary>
    /// The mapping's type picks the model form: an individual mapping has one entry table, a NAV 6
    /// mapping pairs each entry table with its numeric id (EntryTableIds runs beside EntryTables), and
    /// a NAV 7 mapping lists only the entry tables.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDynamicsNavTableMappingsConverter) })]
    public class DynamicsNavTableMappingsConverter : IDynamicsNavTableMappingsConverter
    {
        private readonly IVirtualTableIdConverter _tableIdConverter;

        public DynamicsNavTableMappingsConverter(IVirtualTableIdConverter tableIdConverter)
        {
            _tableIdConverter = tableIdConverter;
        }

        public IDimensionTableMapping FromSerializationModel(DynamicsNavTableMapping mapping)
        {
            switch (mapping.Type)
            {
                case DynamicsNavTableMappingType.Individual:
                    return new IndividualDimensionTableMapping(
                        _tableIdConverter.FromSerializationModel(mapping.EntryTables.Single()),
                        _tableIdConverter.FromSerializationModel(mapping.DimensionTable));
                case DynamicsNavTableMappingType.SharedNav6:
                    return new SharedNav6DimensionTableMapping(
                        mapping.EntryTableIds.Zip(mapping.EntryTables,
                            (id, table) => new Nav6TableId(new NavTableId(id), _tableIdConverter.FromSerializationModel(table))),
                        _tableIdConverter.FromSerializationModel(mapping.DimensionTable));
                case DynamicsNavTableMappingType.SharedNav7:
                    return new SharedNav7DimensionTableMapping(mapping.EntryTables.Select(_tableIdConverter.FromSerializationModel));
                default:
                    throw new ArgumentOutOfRangeException(nameof(mapping));
            }
        }
    }
}
