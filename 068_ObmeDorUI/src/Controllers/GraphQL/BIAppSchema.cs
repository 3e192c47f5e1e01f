using GraphQL;
using GraphQL.Builders;
using GraphQL.Resolvers;
using GraphQL.Types;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Types;
using GarmeFen.Licensing;
using ObmeDor.Core.DataSource;
using ObmeDor.Core.DomainModel.ColumnDataTypes;
using ObmeDor.Core.DomainModel.Persistence;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Preview.ExtendedProperties;
using ObmeDor.Core.DomainModel.Preview.LoaderExtendedProperties;
using ObmeDor.Core.DomainModel.Warehouse;
using ObmeDor.Core.DomainModel.Warehouse.WarehouseOutput;
using ObmeDor.Core.Localization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DomainModel.Type;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Configurations;
using ObmeDor.UI.Models.Preview;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.GraphQL;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class BIAppSchema : Schema
    {
        public BIAppSchema(IDependencyResolver resolver) : base(resolver)
        {
            Query = resolver.Resolve<BIAppQuery>();
            RegisterType<ModelGraphType>();
            RegisterType<Pipeline.PipelineGraphType>();
        }
    }
}
