/*
 * Adapts a DatabaseSchemaReader reader to IDatabaseReader, exposing tables and views as one
 * sequence and passing disposal on to the wrapped reader.
 */
using System.Collections.Generic;
using System.Linq;
using DatabaseSchemaReader.DataSchema;

namespace ObmeDor.UI.OData.MsSql
{
    internal class DatabaseReaderWrapper : IDatabaseReader
    {
        public DatabaseReaderWrapper(DatabaseSchemaReader.DatabaseReader reader)
        {
            _reader = reader;
        }

        public IEnumerable<DatabaseTable> TablesAndViews()
        {
            // Both reader queries run when this is called; Concat only joins their results, tables
            // first and then views.
            return _reader.TablesQuickView().Concat(_reader.AllViews());
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private DatabaseSchemaReader.DatabaseReader _reader;
    }
}
