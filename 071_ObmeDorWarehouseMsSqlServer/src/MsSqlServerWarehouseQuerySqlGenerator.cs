/*
 * Generates SQL Server query text and adds an optional native GREATEST rendering controlled by a
 * switch. It also builds indented generators for nested output. Each indentation level is a
 * private subclass whose NewLine adds two spaces per level. Asking any level for an indented
 * generator gives a new instance one level deeper, built from the same three dependencies.
 */
using ObmeDor.Core;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Text;
using Formatting = Pelvazo.Utilities.Formatting;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseQuerySqlGenerator : MsSqlWarehouseQuerySqlGenerator
    {
        private readonly IIdentifierSqlGenerator _identifierSqlGenerator;
        private readonly INamedTableIdResolver _schemaInfo;
        private readonly IMsSqlServerQueryDataTypeNameGenerator _dataTypeNameGenerator;

        public MsSqlServerWarehouseQuerySqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator, INamedTableIdResolver schemaInfo, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator) : base(identifierSqlGenerator, schemaInfo, dataTypeNameGenerator)
        {
            _identifierSqlGenerator = identifierSqlGenerator;
            _schemaInfo = schemaInfo;
            _dataTypeNameGenerator = dataTypeNameGenerator;
        }

        public override string GenerateSql(QGreatestExpression greatestExpression)
        {
            // With the switch off, the base class's rendering is used unchanged.
            if (!ModellerCoreSwitch.GreatestSqlGenerationForLocal.Enabled)
            {
                return base.GenerateSql(greatestExpression);
            }

            // Every operand is wrapped in parentheses, for example GREATEST((a), (b + 1)).
            return $"GREATEST({greatestExpression.Expressions.Join(", ", e => $"({e.GenerateSql(this)})")})";
        }

        protected override MsSqlWarehouseQuerySqlGenerator IndentedGenerator()
        {
            // The top-level generator has level 0 implicitly, so its first indented generator is
            // level 1.
            return new IndentedSqlGenerator(_identifierSqlGenerator, _schemaInfo, _dataTypeNameGenerator, 1);
        }

        private class IndentedSqlGenerator : MsSqlServerWarehouseQuerySqlGenerator
        {
            private readonly string _indentation;
            private readonly int _indentationLevel;

            public IndentedSqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator,
                INamedTableIdResolver namedTableIdResolver, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator,
                int indentationLevel) : base(identifierSqlGenerator, namedTableIdResolver,
                dataTypeNameGenerator)
            {
                _indentationLevel = indentationLevel;
                // Level 3 gives six spaces.
                _indentation = new string(' ', _indentationLevel * 2);
            }

            protected override string NewLine
            {
                // Each line break is followed by the indentation, so every new line in generated
                // text starts indented.
                get { return $"{Formatting.WindowsLineEnding}{_indentation}"; }
            }

            protected override MsSqlWarehouseQuerySqlGenerator IndentedGenerator()
            {
                // Returns a new generator one level deeper; the current instance is not changed.
                return new IndentedSqlGenerator(_identifierSqlGenerator, _schemaInfo, _dataTypeNameGenerator, _indentationLevel + 1);
            }
        }
    }
}
