/*
 * Extends MsSqlModifySqlGenerator in two ways. CREATE TABLE statements end with ON and a file
 * group literal chosen by visiting the table id. Nested statements get deeper indentation through
 * IndentedSqlGenerator, which adds two spaces to NewLine per level and builds the next level when
 * asked again. TableFileGroupProvider maps history ids, and named ids in the "History" schema, to
 * "History". It maps the other table ids to "default" and throws for view ids.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerModifySqlGenerator : MsSqlModifySqlGenerator
    {
        /// <summary>
        /// Kept so that nested generators can be built from the same query generator that the base
        /// class received.
        /// </summary>
        private readonly MsSqlServerWarehouseQuerySqlGenerator _querySqlGenerator;

        public MsSqlServerModifySqlGenerator(MsSqlServerWarehouseQuerySqlGenerator querySqlGenerator)
            : base(querySqlGenerator)
        {
            _querySqlGenerator = querySqlGenerator;
        }

        /// <summary>
        /// Nesting starts at level 1, so the first nested line is indented by two spaces.
        /// </summary>
        protected override MsSqlModifySqlGenerator IndentedGenerator() =>
            new IndentedSqlGenerator(_querySqlGenerator, 1);

        public override string GenerateCreateTableSql(ITableId tableId, WarehouseTableSchema sqlCreateTable)
        {
            // View ids throw InvalidOperationException here, so a view id can never reach CREATE
            // TABLE generation.
            var fileGroup = tableId.Accept(new TableFileGroupProvider());
            // The file group is rendered by the query generator as a string literal, for example
            // ON followed by the rendered literal for History.
            return base.GenerateCreateTableSql(tableId, sqlCreateTable) + " ON " +
                base.QueryGenerator.GenerateSql(new QLiteral(SqlStringDataType.Default, fileGroup));
        }

        /// <summary>
        /// The primary-constructor parameter indentationLevel is captured both for the padding and
        /// for building the next level.
        /// </summary>
        private class IndentedSqlGenerator(MsSqlServerWarehouseQuerySqlGenerator querySqlGenerator, int indentationLevel) : MsSqlServerModifySqlGenerator(querySqlGenerator)
        {
            /// <summary>
            /// Level 1 gives two spaces and level 3 gives six.
            /// </summary>
            private readonly string _indentation = new(' ', indentationLevel * 2);

            /// <summary>
            /// Every line break emitted by this generator is a CRLF followed by the level's
            /// padding.
            /// </summary>
            protected override string NewLine => "\r\n" + _indentation;

            /// <summary>
            /// Each further nesting adds one level, so indentation grows by two spaces per level of
            /// depth.
            /// </summary>
            protected override MsSqlModifySqlGenerator IndentedGenerator() => 
                new IndentedSqlGenerator(_querySqlGenerator, indentationLevel + 1);
        }

        private class TableFileGroupProvider : ITableIdVisitor<string>
        {
            public string Visit(HistoryTableId tableId)
            {
                return "History";
            }

            /// <summary>
            /// The comparison is an exact, case-sensitive string match, so a schema named "history"
            /// gets "default".
            /// </summary>
            public string Visit(NamedTableId tableId)
            {
                return tableId.Schema == "History" ? "History" : "default";
            }

            /// <summary>
            /// The table-id visits from here down to the view ids all return "default".
            /// </summary>
            public string Visit(ForReportingTableId tableId)
            {
                return "default";
            }

            public string Visit(SupportingTableId tableId)
            {
                return "default";
            }

            public string Visit(PelvazoTableId tableId)
            {
                return "default";
            }

            public string Visit(DataSupplierStagingTableId tableId)
            {
                return "default";
            }

            public string Visit(SourcePreviewTableId tableId)
            {
                return "default";
            }

            public string Visit(DataSupplierSourcePreviewTableId tableId)
            {
                return "default";
            }

            public string Visit(LoaderPreviewTableId tableId)
            {
                return "default";
            }

            public string Visit(PreviewTempWarehouseTableId tableId)
            {
                return "default";
            }

            public string Visit(PreviewTempHistoryTableId tableId)
            {
                return "default";
            }

            public string Visit(SourceIncrementalLoadTempTable tableId)
            {
                return "default";
            }

            public string Visit(SourceDeletesTempTable tableId)
            {
                return "default";
            }

            public string Visit(WarehouseIncrementalLoadTempTable tableId)
            {
                return "default";
            }

            public string Visit(WarehouseIncrementalLoadKeysTable tableId)
            {
                return "default";
            }

            public string Visit(LoaderFinalStagingTableId tableId)
            {
                return "default";
            }

            public string Visit(DataSupplierLoaderFinalStagingTableId tableId)
            {
                return "default";
            }

            public string Visit(WarehouseQueryLoaderPreviewTableId tableId)
            {
                return "default";
            }

            public string Visit(WarehouseCheckDuplicatesTempTableId tableId)
            {
                return "default";
            }

            public string Visit(ChangeTrackingTableId tableId)
            {
                return "default";
            }

            public string Visit(RestResultTableId tableId)
            {
                return "default";
            }

            public string Visit(PreviewTempRestResultTableId tableId)
            {
                return "default";
            }

            public string Visit(RestResultTempTableId tableId)
            {
                return "default";
            }

            public string Visit(ForecastingResultTableId tableId)
            {
                return "default";
            }

            public string Visit(ForecastingResultTempTableId tableId)
            {
                return "default";
            }

            public string Visit(PreviewTempProcessTimestampTableId tableId)
            {
                return "default";
            }

            /// <summary>
            /// The five view-id visits all throw, because a view has no file group for a CREATE
            /// TABLE.
            /// </summary>
            public string Visit(HistoryRelationshipTransformViewId tableId)
            {
                throw new System.InvalidOperationException();
            }

            public string Visit(StepTransformViewId tableId)
            {
                throw new System.InvalidOperationException();
            }

            public string Visit(CompositeKeyTransformViewId tableId)
            {
                throw new System.InvalidOperationException();
            }

            public string Visit(StepTransformPreviewViewId tableId)
            {
                throw new System.InvalidOperationException();
            }

            public string Visit(ChangeTrackingViewId tableId)
            {
                throw new System.InvalidOperationException();
            }
        }
    }
}
