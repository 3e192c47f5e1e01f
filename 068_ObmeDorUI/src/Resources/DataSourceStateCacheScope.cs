/*
 * Exposes a data source state as a cache scope by forwarding every property to the wrapped state.
 * Reads and writes of the two generation ids go straight to that state. The three key-generation
 * dictionaries are whatever the state's properties return.
 */
using System;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Cache scope that wraps a data source state.
    /// </summary>
    public class DataSourceStateCacheScope : ICacheScope
    {
        private IDataSourceState _state;

        /// <summary>
        /// Wraps the provided state.
        /// </summary>
        /// <param name="state">The state to wrap.</param>
        public DataSourceStateCacheScope(IDataSourceState state)
        {
            _state = state;
        }

        /// <inheritdoc />
        public GlobalGenerationId GlobalGenerationId
        {
            get { return _state.GlobalGenerationId; }
            // Setting a generation here writes into the wrapped state, so anything else holding
            // the same state sees the change.
            set { _state.GlobalGenerationId = value; }
        }

        /// <inheritdoc />
        public TablesGenerationId TablesGenerationId
        {
            get { return _state.TablesGenerationId; }
            set { _state.TablesGenerationId = value; }
        }

        /// <inheritdoc />
        public IDictionary<string, Guid> KeyGenerations
        {
            // There is no setter; entries change through the dictionary the state returns.
            get { return _state.KeyGenerations; }
        }

        /// <inheritdoc />
        public IDictionary<VirtualTableId, Guid> TableKeyGenerations
        {
            get { return _state.TableKeyGenerations; }
        }

        /// <inheritdoc />
        public IDictionary<string, Guid> TablesKeyGenerations
        {
            get { return _state.TablesKeyGenerations; }
        }
    }
}
