/*
 * Registers the data gateway repository as a SQL repository decorated with retrying and messaging
 * repositories. It also registers the gateway rule set, and registers the gateway proxies as a
 * single startable instance.
 */
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataGateways.Proxies;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Modules
{
    /// <summary>
    /// This module configures the data gateway repository.
    /// </summary>
    public class DataGatewaysModule : Pelvazo.DependencyInjection.Module
    {
        /// <inheritdoc />
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterDecorated<IDataGatewayRepository>(typeof(SqlDataGatewayRepository), typeof(RetryingDataGatewayRepository), typeof(MessagingDataGatewayRepository)).As<IDataGatewayRepository>();

            builder.RegisterType<DataGatewayRuleSet>().As<IDataGatewayRuleSet>();

            builder.RegisterType<DataGatewayProxies>().As<IStartable>().SingleInstance();
        }
    }
}
