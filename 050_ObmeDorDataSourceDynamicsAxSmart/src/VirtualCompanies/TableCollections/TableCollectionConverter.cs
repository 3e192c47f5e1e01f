/*
 * Stateless converter, registered as a single shared instance, that turns a table collection DTO
 * into a TableCollection. It keeps the name and wraps each raw id in an AxTableId.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
    [SingleInstance(As = new[] { typeof(ITableCollectionConverter) })]
    public class TableCollectionConverter : ITableCollectionConverter
    {
        public TableCollection FromSerializationModel(
            Pelvazo.DataSource.DynamicsAx.Api.Dto.TableCollection serializationModel)
        {
            return new TableCollection(
                serializationModel.Name,
                serializationModel.TableIds.Select(id => new AxTableId(id)).ToList());
        }
    }
}
