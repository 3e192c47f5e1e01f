/*
 * Reads and writes gateway rows through a LINQ to SQL context and converts them with the gateway
 * converter. Each method opens its own context and disposes it on return, so callers get converted
 * domain objects.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using System.Linq;
using System.Data.Linq;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance(As = new[] {typeof(ISqlGlobalDataGatewayRepository)})]
    public class SqlGlobalDataGatewayRepository : ISqlGlobalDataGatewayRepository
    {
        private ZentaRelConnector _sqlConnector;
        private IDataGatewayConverter _gatewayConverter;

        public SqlGlobalDataGatewayRepository(ZentaRelConnector sqlConnector, IDataGatewayConverter gatewayConverter)
        {
            _sqlConnector = sqlConnector;
            _gatewayConverter = gatewayConverter;
        }

        public IDataGateway Get(DataGatewayId gatewayId)
        {
            using var context = _sqlConnector.FetchContext();

            // FirstOrDefault yields null when no row has the id.
            return context.DataGateways.Where(g => g.Id == gatewayId.Value).Select(sqlGateway => _gatewayConverter.ToDomainModel(sqlGateway)).FirstOrDefault();
        }

        public IReadOnlyCollection<IDataGateway> All()
        {
            using var context = _sqlConnector.FetchContext();

            // ToList materializes the rows while the context is still open; a deferred query would
            // be enumerated only after disposal.
            return context.DataGateways.Select(_gatewayConverter.ToDomainModel).ToList();
        }

        // Writes the gateway's changeable fields onto its stored row, whichever organization holds it.
        public void Update(IDataGateway gateway)
        {
            using var context = _sqlConnector.FetchContext();

            // Single throws when no row, or more than one row, has the id.
            var sqlGateway = context.DataGateways.Single(g => g.Id == gateway.Id.Value);
            _gatewayConverter.UpdateSerializationModel(sqlGateway, gateway);

            // ContinueOnConflict attempts every change before it throws ChangeConflictException, a
            // type that GlobalDataGatewayRepository retries.
            context.SubmitChanges(ConflictMode.ContinueOnConflict);
        }
    }
}
