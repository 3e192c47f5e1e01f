/*
 * Renders query trees into SQL text by forwarding each GenerateSql overload to a query SQL
 * generator chosen on first use. That generator is the model server warehouse's generator for the
 * given model when a model server exists, or otherwise an MS SQL Server warehouse generator with
 * default schema info. One object serves as query, identifier and constraint generator but stores
 * only an IQuerySqlGenerator. Identifier and constraint overloads reach the other two interfaces
 * by casting that stored generator. No SQL is built here: every result comes unchanged from the
 * inner generator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using ObmeDor.UI.Helper;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Modules
{
    public class ModelServerAwareWarehouseQuerySqlGenerator : IQuerySqlGenerator, IIdentifierSqlGenerator, IConstraintSqlGenerator
    {
        /// <summary>
        /// Created in the constructor but evaluated only when the first GenerateSql call reads
        /// Generator. After that, the same generator, and the model it was built for, serves every
        /// call.
        /// </summary>
        private readonly Lazy<IQuerySqlGenerator> _generator;

        /// <summary>
        /// The fallback is assembled from MS SQL Server parts: identifier generator, default
        /// warehouse schema info and data type name generator. It never receives the model.
        /// </summary>
        private static IQuerySqlGenerator Fallback => new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), MsSqlServerWarehouseSchemaInfo.Default, new MsSqlServerQueryDataTypeNameGenerator());

        private IQuerySqlGenerator Generator => _generator.Value;

        /// <summary>
        /// The lazy factory captures the model and hands it to the warehouse only when a model
        /// server is present, which happens no earlier than the first SQL generation.
        /// </summary>
        public ModelServerAwareWarehouseQuerySqlGenerator(IModelServerProvider modelServerProvider, IReadOnlyModel model)
        {
            _generator = new Lazy<IQuerySqlGenerator>(() => modelServerProvider.ModelServer
                .Select(ms => ms.Warehouse.GetSqlGenerator(model))
                .Or(Fallback));
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException at call time if the chosen generator does
        /// not also implement IIdentifierSqlGenerator. The constraint overloads below have the same
        /// requirement for IConstraintSqlGenerator.
        /// </summary>
        public string GenerateSql(string identifier)
        {
            return ((IIdentifierSqlGenerator)Generator).GenerateSql(identifier);
        }

        public string GenerateSql(NamedTableId table)
        {
            // Casting to ITableId sends a named table to the inner generator's ITableId overload,
            // so it is rendered the same way as this class's ITableId overload.
            return Generator.GenerateSql((ITableId)table);
        }

        /// <summary>
        /// Composite constraints are passed whole, and that generator decides how their parts are
        /// combined.
        /// </summary>
        public string GenerateSql(QCompositeConstraint sqlCompositeConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlCompositeConstraint);
        }

        public string GenerateSql(QNotConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QTwoExpressionConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QNullConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QContainsConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QStartsWithConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QEndsWithConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QInConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        /// <summary>
        /// Conditions on string values and string columns belong to the constraint interface too,
        /// so they go through the same cast.
        /// </summary>
        public string GenerateSql(QStringValueCondition sqlCondition)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlCondition);
        }

        public string GenerateSql(QStringColumnCondition sqlCondition)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlCondition);
        }

        public string GenerateSql(QMatchConstraint sqlConstraint)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(sqlConstraint);
        }

        public string GenerateSql(QCalculationTemplateConstraints templateConstraints)
        {
            return ((IConstraintSqlGenerator)Generator).GenerateSql(templateConstraints);
        }

        /// <summary>
        /// The remaining overloads exist on IQuerySqlGenerator itself, so they call the stored
        /// generator without a cast.
        /// </summary>
        public string GenerateSql(QLiteral sqlLiteral)
        {
            return Generator.GenerateSql(sqlLiteral);
        }

        public string GenerateSql(ITableId table)
        {
            return Generator.GenerateSql(table);
        }

        /// <summary>
        /// isTopLevel is passed through untouched, and the inner generator decides how a top-level
        /// union or select differs from a nested one.
        /// </summary>
        public string GenerateSql(QUnion sqlUnion, bool isTopLevel)
        {
            return Generator.GenerateSql(sqlUnion, isTopLevel);
        }

        public string GenerateSql(QSelect sqlSelect, bool isTopLevel)
        {
            return Generator.GenerateSql(sqlSelect, isTopLevel);
        }

        public string GenerateSql(QStatementQuery sqlStatementQuery)
        {
            return Generator.GenerateSql(sqlStatementQuery);
        }

        public string GenerateSql(QValues values)
        {
            return Generator.GenerateSql(values);
        }

        /// <summary>
        /// isUsedAsExpression is forwarded unchanged, so the inner generator can render the column
        /// differently when it appears inside an expression.
        /// </summary>
        public string GenerateSql(QExpressionColumn column, bool isUsedAsExpression)
        {
            return Generator.GenerateSql(column, isUsedAsExpression);
        }

        public string GenerateSql(QColumn sqlColumn)
        {
            return Generator.GenerateSql(sqlColumn);
        }

        public string GenerateSql(QTable sqlTable)
        {
            return Generator.GenerateSql(sqlTable);
        }

        public string GenerateSql(QJoin sqlJoin)
        {
            return Generator.GenerateSql(sqlJoin);
        }

        public string GenerateSql(QOrderBy sqlItem)
        {
            return Generator.GenerateSql(sqlItem);
        }

        public string GenerateSql(QConcat sqlConcat)
        {
            return Generator.GenerateSql(sqlConcat);
        }

        public string GenerateSql(QCoalesce sqlCoalesce)
        {
            return Generator.GenerateSql(sqlCoalesce);
        }

        public string GenerateSql(QRowCount sqlRowCount)
        {
            return Generator.GenerateSql(sqlRowCount);
        }

        /// <summary>
        /// Date, time zone and other function expressions are forwarded as they are. Their SQL
        /// comes from the chosen generator, so output can differ between a model server warehouse
        /// and the fallback.
        /// </summary>
        public string GenerateSql(QUtcDate utcDate)
        {
            return Generator.GenerateSql(utcDate);
        }

        public string GenerateSql(QAggregateExpression sqlAggregation)
        {
            return Generator.GenerateSql(sqlAggregation);
        }

        public string GenerateSql(QCase sqlCase)
        {
            return Generator.GenerateSql(sqlCase);
        }

        public string GenerateSql(QSwitch sqlSwitch)
        {
            return Generator.GenerateSql(sqlSwitch);
        }

        public string GenerateSql(QStringLength sqlStringLength)
        {
            return Generator.GenerateSql(sqlStringLength);
        }

        public string GenerateSql(QIsNull sqlIsNull)
        {
            return Generator.GenerateSql(sqlIsNull);
        }

        public string GenerateSql(QCalculationExpression calculationExpression)
        {
            return Generator.GenerateSql(calculationExpression);
        }

        public string GenerateSql(QTimeZoneConversionExpression timeZoneConversionExpression)
        {
            return Generator.GenerateSql(timeZoneConversionExpression);
        }

        public string GenerateSql(QGreatestExpression greatestExpression)
        {
            return Generator.GenerateSql(greatestExpression);
        }

        public string GenerateSql(QDateDiff dateDiff)
        {
            return Generator.GenerateSql(dateDiff);
        }

        public string GenerateSql(QDateAdd dateAdd)
        {
            return Generator.GenerateSql(dateAdd);
        }

        public string GenerateSql(QDateFormat dateFormat)
        {
            return Generator.GenerateSql(dateFormat);
        }

        public string GenerateSql(QNegate sqlNegate)
        {
            return Generator.GenerateSql(sqlNegate);
        }

        public string GenerateSql(QCast sqlCast)
        {
            return Generator.GenerateSql(sqlCast);
        }

        public string GenerateSql(QCalculationTemplate template)
        {
            return Generator.GenerateSql(template);
        }

        public string GenerateSql(QHash sqlHash)
        {
            return Generator.GenerateSql(sqlHash);
        }

        public string GenerateSql(QRowNumber rowNumber)
        {
            return Generator.GenerateSql(rowNumber);
        }

        /// <summary>
        /// Row number and lead expressions are forwarded the same way. A new member added to any of
        /// the three interfaces also needs a forwarding overload here.
        /// </summary>
        public string GenerateSql(QLead lead)
        {
            return Generator.GenerateSql(lead);
        }
    }
}
