/*
 * Returns the invalid-connection message builder registered for the exact runtime type of the
 * connection info, and falls back to the default builder when there is no match or the connection
 * info is null.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.Connections;

namespace GarmeFen.Portal.Helpers.DataSources
{
    class AutofacInvalidConnectionMessageBuilderFactory : IInvalidConnectionMessageBuilderFactory
    {
        private IIndex<Type, IInvalidConnectionMessageBuilder> _builders;
        private IDefaultInvalidConnectionMessageBuilder _defaultBuilder;

        public AutofacInvalidConnectionMessageBuilderFactory(
                IIndex<Type, IInvalidConnectionMessageBuilder> builders,
                IDefaultInvalidConnectionMessageBuilder defaultBuilder
            )
        {
            _builders = builders;
            _defaultBuilder = defaultBuilder;
        }

        public IInvalidConnectionMessageBuilder CreateBuilder(IServerConnectionInfo connectionInfo)
        {
            // The lookup uses GetType(), so a subclass of a registered connection type gets the
            // default builder unless it is registered itself.
            if (connectionInfo == null || !_builders.TryGetValue(connectionInfo.GetType(), out var builder))
                return _defaultBuilder;

            return builder;
        }
    }
}
