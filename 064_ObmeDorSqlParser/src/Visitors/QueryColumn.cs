/*
 * Describes one column with two name pairs: the name and table it shows at the current query
 * level, and the name and table it has in the database. Each alias call returns either a new
 * instance with only the visible name or table replaced, or this same instance when the alias is
 * null or empty. The database names stay as they were given to the public constructors.
 */
using Pelvazo.Text;

namespace ObmeDor.SqlParser.Visitors
{
    public class QueryColumn : IQueryColumn
    {
        /// <summary>
        /// Gives a column with an empty table name, as used for expression targets and for
        /// unresolved simple column references.
        /// </summary>
        public QueryColumn(string databaseName)
            : this(databaseName, string.Empty)
        {
        }

        public QueryColumn(string databaseName, string databaseTableName)
            : this(databaseName, databaseTableName, databaseName, databaseTableName, false)
        {
        }

        /// <summary>
        /// The public constructors route here with the visible names equal to the database names
        /// and HasAlias set to false.
        /// </summary>
        private QueryColumn(string name, string tableName, string databaseName, string databaseTableName, bool hasAlias)
        {
            this.Name = name;
            this.TableName = tableName;
            this.DatabaseName = databaseName;
            this.DatabaseTableName = databaseTableName;
            this.HasAlias = hasAlias;
        }

        public string DatabaseTableName { get; }

        public string DatabaseName { get; }

        public string Name { get; }

        public string TableName { get; }

        public bool HasAlias { get; }

        public IQueryColumn ApplyAlias(string? alias)
        {
            if (!alias.IsNullOrEmpty())
            {
                // HasAlias records that Name now comes from an alias rather than from the
                // database.
                return new QueryColumn(alias, TableName, DatabaseName, DatabaseTableName, true);
            }
            return this;
        }

        public IQueryColumn ApplyTableAlias(string? tableAlias)
        {
            if (!tableAlias.IsNullOrEmpty())
            {
                // Passes the current HasAlias through, so a column alias survives a later table
                // rename.
                return new QueryColumn(this.Name, tableAlias, DatabaseName, DatabaseTableName, this.HasAlias);
            }
            return this;
        }
    }
}
