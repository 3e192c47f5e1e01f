/*
 * Generates Azure SQL query text on top of the SQL Server generator, changing only indentation of
 * nested output and how GREATEST expressions are rendered. Nested queries get a private subclass
 * that increases indentation by two spaces for each level of nesting.
 */
using System.Linq;
using ObmeDor.Core;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.AzureSql
{
  public class AzureSqlWarehouseQuerySqlGenerator : MsSqlWarehouseQuerySqlGenerator
  {
    private readonly IIdentifierSqlGenerator _identifierSqlGenerator;
    private readonly INamedTableIdResolver _schemaInfo;
    private readonly IMsSqlServerQueryDataTypeNameGenerator _dataTypeNameGenerator;

    public AzureSqlWarehouseQuerySqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator, INamedTableIdResolver schemaInfo, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator)
        : base(identifierSqlGenerator, schemaInfo, dataTypeNameGenerator)
    {
      _identifierSqlGenerator = identifierSqlGenerator;
      _schemaInfo = schemaInfo;
      _dataTypeNameGenerator = dataTypeNameGenerator;
    }

    /// <summary>
    /// The top-level generator starts nested output at level 1, which is two spaces.
    /// </summary>
    protected override MsSqlWarehouseQuerySqlGenerator IndentedGenerator() => new IndentedSqlGenerator(_identifierSqlGenerator, _schemaInfo, _dataTypeNameGenerator, 1);

    private class IndentedSqlGenerator : AzureSqlWarehouseQuerySqlGenerator
    {
      private readonly string _indentation;
      private int _indentationLevel;

      public IndentedSqlGenerator(IIdentifierSqlGenerator identifierSqlGenerator, INamedTableIdResolver namedTableIdResolver, IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator, int indentationLevel) : base(identifierSqlGenerator, namedTableIdResolver, dataTypeNameGenerator)
      {
        _indentationLevel = indentationLevel;
        // Two spaces per level: level 3 gives six spaces of indentation.
        _indentation = new string(' ', _indentationLevel * 2);
      }

      /// <summary>
      /// Indentation is added after every line break, so all lines of a nested fragment shift right
      /// together.
      /// </summary>
      protected override string NewLine => System.Environment.NewLine + _indentation;

      /// <summary>
      /// Each further nesting creates a generator one level deeper, leaving the current generator's
      /// indentation unchanged.
      /// </summary>
      protected override MsSqlWarehouseQuerySqlGenerator IndentedGenerator() => new IndentedSqlGenerator(_identifierSqlGenerator, _schemaInfo, _dataTypeNameGenerator, _indentationLevel + 1);
    }

    public override string GenerateSql(QGreatestExpression greatestExpression)
    {
      // When the switch is off, GREATEST is rendered by the base SQL Server generator instead of
      // the native function.
      if (!ModellerCoreSwitch.GreatestSqlGeneration.Enabled)
      {
        return base.GenerateSql(greatestExpression);
      }

      // Each argument is wrapped in parentheses so operators inside an expression cannot bind
      // across the commas. For example, a and b+1 become GREATEST((a), (b+1)).
      return $"GREATEST({greatestExpression.Expressions.Join(", ", e => $"({e.GenerateSql(this)})")})";
    }
  }
}
