/*
 * Models SQL data-modifying statements as object graphs that a generator turns into text. Each
 * statement's GenerateSql passes itself to IModifySqlGenerator.GenerateSql, so the generator's
 * overload for that concrete type produces the SQL. QDelete and QUpdate collect constraints, joins
 * and common table expressions after construction. Their CollectWithStatements reads the joins
 * present at the time of the call, so call it once all joins are added.
 */
using ObmeDor.SqlGraph.Expressions;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// A statement that changes the rows of one table.
    /// </summary>
    public abstract class QModifyTable : IModifySql
    {
        /// <summary>
        /// Protected, so only subclasses can create it, and they must implement GenerateSql.
        /// QDelete, QUpdate and QInsertFromSelect implement IModifySql directly instead of deriving
        /// from it.
        /// </summary>
        protected QModifyTable(ITableId table)
        {
            Table = table;
        }

        public ITableId Table { get; }

        public abstract string GenerateSql(IModifySqlGenerator generator);
    }

    /// <summary>
    /// A DELETE of the rows meeting its conditions, all rows without any; joins narrow it to rows
    /// with a match.
    /// </summary>
    public class QDelete : IModifySql
    {
        /// <summary>
        /// The three collections start empty and are only ever added to, so constraints and joins
        /// keep their insertion order.
        /// </summary>
        private readonly List<IConstraint> _constraints = new List<IConstraint>();
        private readonly List<QJoin> _joinStatements = new List<QJoin>();
        private readonly WithStatements _withStatements = new WithStatements();

        /// <summary>
        /// Wraps the id in a new QTable and defers to the QTable constructor.
        /// </summary>
        public QDelete(ITableId table, params IConstraint[] constraints) : this(new QTable(table), constraints)
        {
        }

        /// <summary>
        /// The params constraints are copied into the internal list, so later changes to the
        /// caller's array have no effect.
        /// </summary>
        public QDelete(QTable table, params IConstraint[] constraints)
        {
            Table = table;
            _constraints.AddRange(constraints);
        }

        public QTable Table { get; }

        public IReadOnlyList<IConstraint> Constraints => _constraints;

        public IReadOnlyList<QJoin> JoinStatements => _joinStatements;

        public void AddConstraint(IConstraint constraint) => _constraints.Add(constraint);

        public void AddJoinStatement(QJoin join) => _joinStatements.Add(join);

        public void AddWithStatement(string name, ISelectSource expression) => _withStatements.Add(name, expression);

        /// <summary>
        /// Takes the join tables from the joins present at call time and passes them with the CTEs
        /// to WithStatements.Collect, which produces the returned list.
        /// </summary>
        public IReadOnlyList<QWithStatement> CollectWithStatements() => _withStatements.Collect(_joinStatements.Select(j => j.JoinTable));

        public string GenerateSql(IModifySqlGenerator generator) => generator.GenerateSql(this);
    }

    /// <summary>
    /// An UPDATE that sets columns to expressions in the rows meeting its conditions.
    /// </summary>
    public class QUpdate : IModifySql
    {
        private readonly List<(QColumn TargetColumn, IExpression Expression)> _columnValues;
        private readonly List<IConstraint> _constraints;
        private readonly List<QJoin> _joinStatements = new List<QJoin>();
        private readonly WithStatements _withStatements = new WithStatements();

        /// <summary>
        /// Private, so instances come only from Create. Both sequences are enumerated once here
        /// with ToList, so later changes to the caller's collections are not seen.
        /// </summary>
        private QUpdate(QTable table, IEnumerable<(QColumn TargetColumn, IExpression Expression)> columnValues, IEnumerable<IConstraint> constraints)
        {
            Table = table;
            _columnValues = columnValues.ToList();
            _constraints = constraints.ToList();
        }

        public static QUpdate Create(ITableId table, IEnumerable<(QColumn TargetColumn, IExpression Expression)> columnValues, IEnumerable<IConstraint> constraints) =>
            Create(new QTable(table), columnValues, constraints);

        public static QUpdate Create(QTable table, IEnumerable<(QColumn TargetColumn, IExpression Expression)> columnValues, IEnumerable<IConstraint> constraints) =>
            new QUpdate(table, columnValues, constraints);

        public QTable Table { get; }

        public IReadOnlyList<(QColumn TargetColumn, IExpression Expression)> ColumnValues => _columnValues;

        public IReadOnlyList<IConstraint> Constraints => _constraints;

        public IReadOnlyList<QJoin> JoinStatements => _joinStatements;

        /// <summary>
        /// Mutates this instance and returns it, so calls can be chained, e.g. QUpdate.Create(t,
        /// values, conds).WithJoin(j).WithCte(name, src).
        /// </summary>
        public QUpdate WithCte(string name, ISelectSource expression)
        {
            _withStatements.Add(name, expression);
            return this;
        }

        public QUpdate WithJoin(QJoin join)
        {
            _joinStatements.Add(join);
            return this;
        }

        public IReadOnlyList<QWithStatement> CollectWithStatements() => _withStatements.Collect(_joinStatements.Select(j => j.JoinTable));

        public string GenerateSql(IModifySqlGenerator generator) => generator.GenerateSql(this);
    }

    /// <summary>
    /// An INSERT of the rows a select returns, into the columns the select names.
    /// </summary>
    public class QInsertFromSelect : IModifySql
    {
        public QInsertFromSelect(ITableId table, QSelect select)
        {
            Table = table;
            Select = select;
        }

        public ITableId Table { get; }

        public QSelect Select { get; }

        public string GenerateSql(IModifySqlGenerator generator) => generator.GenerateSql(this);
    }
}

namespace ObmeDor.SqlGraph.Statements
{
    /// <summary>
    /// HAVING COUNT(*) &gt; count: keeps the groups with more than count rows.
    /// </summary>
    public class QHavingCountGreaterThan : QHaving
    {
        private readonly int _count;

        /// <summary>
        /// The count becomes an integer SQL literal. With count 1 the condition is COUNT(*) &gt; 1,
        /// which keeps only groups of two or more rows.
        /// </summary>
        public QHavingCountGreaterThan(int count)
        {
            _count = count;
        }

        protected override QTwoExpressionConstraint GenerateConstraint() =>
            new QTwoExpressionConstraint(new QRowCount(), ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), _count));
    }
}
