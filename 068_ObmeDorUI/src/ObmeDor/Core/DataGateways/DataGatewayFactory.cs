/*
 * Single-instance factory that builds a new gateway with the caller's name, a fresh id, and a
 * token taken from the secure token generator on each call.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace ObmeDor.Core.DataGateways
{
    [SingleInstance(As = new[] { typeof(IDataGatewayFactory) })]
    internal class DataGatewayFactory : IDataGatewayFactory
    {
        private readonly ISecureTokenGenerator _tokenGenerator;

        public DataGatewayFactory(ISecureTokenGenerator tokenGenerator)
        {
            _tokenGenerator = tokenGenerator;
        }

        public DataGateway Create(string name)
        {
            return new DataGateway(name, _tokenGenerator.NewToken());
        }
    }
}
