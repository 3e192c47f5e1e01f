/*
 * Wraps a warehouse-query loader's state so callers can read and replace its SQL statement and its
 * pipeline reference tokens. Every read and write goes straight to the state object given to the
 * constructor, so changes made here are seen by anything else holding that state.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Loader
{
    public class FromWarehouseQueryLoaderSqlStatement
    {
        private readonly IFromWarehouseQueryLoaderState _fromWarehouseQueryLoaderState;

        public FromWarehouseQueryLoaderSqlStatement(IFromWarehouseQueryLoaderState fromWarehouseQueryLoaderState)
        {
            this._fromWarehouseQueryLoaderState = fromWarehouseQueryLoaderState;
        }

        public string Statement => this._fromWarehouseQueryLoaderState.SqlStatement;

        public IEnumerable<IPipelineReferenceState> Tokens => this._fromWarehouseQueryLoaderState.Tokens;

        public void Update(string statement, IEnumerable<IPipelineReferenceState> tokens)
        {
            this._fromWarehouseQueryLoaderState.SqlStatement = statement;
            // ToList enumerates the incoming sequence once and stores a concrete list, so a lazy
            // query passed in is not re-run on later reads of Tokens.
            this._fromWarehouseQueryLoaderState.Tokens = tokens.ToList();
        }
    }
}
