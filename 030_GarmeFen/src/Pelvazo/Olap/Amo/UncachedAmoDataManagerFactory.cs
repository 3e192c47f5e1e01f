/*
 * Builds a new data manager for a database connection on every call, picking the implementation by
 * storage engine. Both implementations share the same AMO connection factory, and only the AMO one
 * also gets the annotation factory.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Tom;

namespace Pelvazo.Olap.Amo;

/// <inheritdoc cref="IUncachedAmoDataManagerFactory" />
[SingleInstance(As = new []{typeof(IUncachedAmoDataManagerFactory)})]
public class UncachedAmoDataManagerFactory : IUncachedAmoDataManagerFactory
{
    private readonly IAmoConnectionFactory _connectionFactory;
    private readonly IAnnotationInfoFactory _annotationFactory;

    public UncachedAmoDataManagerFactory(IAmoConnectionFactory connectionFactory, IAnnotationInfoFactory annotationFactory)
    {
        _connectionFactory = connectionFactory;
        _annotationFactory = annotationFactory;
    }

    public IAmoDataManager Create(IDatabaseConnectionInfo connectionInfo)
    {
        // Returns null when the connection has no server info, a TOM manager for Tabular, and an
        // AMO manager for any other engine.
        return ServerConnectionInfo.IsNull(connectionInfo.ServerConnectionInfo) ? null : connectionInfo.StorageEngine == StorageEngine.Tabular
            ? new TomDataManager(connectionInfo, _connectionFactory)
            : new AmoDataManager(connectionInfo, _connectionFactory, _annotationFactory);
    }
}    
