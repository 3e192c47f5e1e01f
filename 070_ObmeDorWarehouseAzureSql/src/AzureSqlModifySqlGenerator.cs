/*
 * Gives Azure SQL its own modify-SQL generator on top of the MS SQL one. The only behaviour it
 * adds is producing nested generators with deeper indentation. The top level hands out level 1,
 * and each nested generator hands out one level more. Every level adds two spaces after each line
 * break it emits.
 */
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.Warehouse.AzureSql
{
    public class AzureSqlModifySqlGenerator : MsSqlModifySqlGenerator
    {
        private readonly AzureSqlWarehouseQuerySqlGenerator _querySqlGenerator;

        public AzureSqlModifySqlGenerator(AzureSqlWarehouseQuerySqlGenerator querySqlGenerator) : base(querySqlGenerator)
        {
            _querySqlGenerator = querySqlGenerator;
        }

        protected override MsSqlModifySqlGenerator IndentedGenerator()
        {
            return new IndentedSqlGenerator(_querySqlGenerator, 1);
        }

        private class IndentedSqlGenerator : AzureSqlModifySqlGenerator
        {
            private readonly int _indentationLevel;
            private readonly string _indentation;

            public IndentedSqlGenerator(AzureSqlWarehouseQuerySqlGenerator querySqlGenerator, int indentationLevel) : base(querySqlGenerator)
            {
                _indentationLevel = indentationLevel;
                // Two spaces per level, e.g. level 3 gives six spaces.
                _indentation = new string(' ', _indentationLevel * 2);
            }

            /// <summary>
            /// For example, level 2 yields a CRLF followed by four spaces.
            /// </summary>
            protected override string NewLine => "\r\n" + _indentation;

            protected override MsSqlModifySqlGenerator IndentedGenerator()
            {
                return new IndentedSqlGenerator(_querySqlGenerator, _indentationLevel + 1);
            }
        }
    }
}
