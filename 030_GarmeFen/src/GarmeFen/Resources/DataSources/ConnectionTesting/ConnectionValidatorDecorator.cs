using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
    /// <summary>
    /// Base of a validator that wraps another one: by default it passes the test on unchanged.
    /// </summary>
    public abstract class ConnectionValidatorDecorator : IConnectionValidator
    {
        private readonly IConnectionValidator _inner;

        protected ConnectionValidatorDecorator(IConnectionValidator inner)
        {
            _inner = inner;
        }

        public virtual void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
            => _inner.TestConnection(serverConnectionInfo, connectionResult);
    }
}
