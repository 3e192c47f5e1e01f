/*
 * Converts classification settings between the domain and serialization models; the settings are a
 * target column plus labelled rules whose conditions are trees of clause groups and column
 * comparisons. Each direction converts the column fields through injected converters, then walks
 * each rule's condition recursively. A group converts its children, which may be further groups or
 * one of six comparison clauses. Column references inside clauses go through the local column
 * reference converter, and match patterns become flagged records and back. No state is kept beyond
 * the four injected converters.
 */
using Autofac.AttributeExtensions;
using NodaTime;
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IClassificationSettingsConverter) })]
    public class ClassificationSettingsConverter : ReferenceTypeConverter<ClassificationSettings, SClassificationSettings>, IClassificationSettingsConverter
    {
        // These convert the classification column's id, name and data type, and the column each
        // clause refers to; they are set once in the constructor and shared by both directions.
        private IColumnIdConverter _columnIdConverter;
        private IDatabaseObjectNameConverter _databaseObjectNameConverter;
        private IColumnDataTypeConverter _dataTypeConverter;
        private ILocalColumnReferenceConverter _localColumnReferenceConverter;

        public ClassificationSettingsConverter(
            IColumnIdConverter columnIdConverter,
            IDatabaseObjectNameConverter databaseObjectNameConverter,
            IColumnDataTypeConverter dataTypeConverter,
            ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            _columnIdConverter = columnIdConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
            _dataTypeConverter = dataTypeConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
        }

        // Builds the record in one expression: the column settings first, then one
        // SClassificationRule per domain rule in rule order. Label and id are copied as they are,
        // and the condition is converted recursively.
        protected override SClassificationSettings ToSerializationModelWhenNotNull(ClassificationSettings domainModel)
        {
            return
            new SClassificationSettings()
            {
                ClassificationColumnSettings = new SClassificationColumnSettings()
                {
                    ColumnId = _columnIdConverter.ToSerializationModel(domainModel.ClassificationColumn.OutputColumnId),
                    Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.ClassificationColumn.Name),
                    DataType = _dataTypeConverter.ToSerializationModel(domainModel.ClassificationColumn.DataType)
                },
                ClassificationRules = domainModel.Rules.Select(r => new SClassificationRule()
                {
                    Label = r.Label,
                    Condition = ToSerializationModel(r.Condition),
                    Id = r.Id
                }).ToList()
            };
        }

        // Converts each child through the clause overload, which comes back here for nested
        // groups, and keeps the child order; the logical operator is mapped by name.
        private SClassificationClauseGroup ToSerializationModel(ClassificationClauseGroup clauseGroup)
        {
            return
            new SClassificationClauseGroup()
            {
                Children = clauseGroup.Children.Select(ToSerializationModel).ToList(),
                LogicalOperator = EnumTypeHelper.ConvertByName<SLogicalOperator>(clauseGroup.LogicalOperator)
            };
        }

        // Match splits the clause into a nested group, handled by the group overload, or a column
        // clause, whose concrete comparison picks the serialized record.
        private SClassificationClause ToSerializationModel(ClassificationClause domainClause)
        {
            return domainClause.Match<SClassificationClause>(
                group => ToSerializationModel(group),
                clause =>
                {
                    // The column reference and the Not flag are the same for every comparison
                    // kind, so the column is converted once and copied into whichever record is
                    // built.
                    var col = _localColumnReferenceConverter.ToSerializationModel(clause.Column);
                    // Five handlers copy a single Value; the matches handler converts each element
                    // of Values, in order, into its own SMatchesCondition.
                    return clause.Match<SClassificationColumnClause>(
                    equals => new SEqualClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Value = equals.Value
                    },
                    greaterThan =>
                    new SGreaterThanClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Value = greaterThan.Value
                    },
                    greaterThanOrEqual =>
                    new SGreaterThanOrEqualClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Value = greaterThanOrEqual.Value
                    },
                    lessThan =>
                    new SLessThanClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Value = lessThan.Value
                    },
                    lessThanOrEqual =>
                    new SLessThanOrEqualClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Value = lessThanOrEqual.Value
                    },
                    matches =>
                    new SMatchesClause()
                    {
                        Column = col,
                        Not = clause.Not,
                        Values = matches.Values.Select(ToSerializationModel).ToList()
                    });
                });
        }

        // Sets exactly one field per condition: IsZeroOrMore, IsSingle, or StringCondition holding
        // the string case's value. The method is static because it needs no injected converter.
        private static SMatchesCondition ToSerializationModel(MatchCondition condition)
        {
            return condition.Match(
                zero => new SMatchesCondition() { IsZeroOrMore = true },
                single => new SMatchesCondition() { IsSingle = true },
                str => new SMatchesCondition() { StringCondition = str });
        }

        // Rebuilds the column settings from the three serialized fields, then pairs each rule's
        // converted condition with its label and id.
        protected override ClassificationSettings ToDomainModelWhenNotNull(SClassificationSettings serializationModel)
        {
            var classificationColumn = new ClassificationColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ClassificationColumnSettings.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.ClassificationColumnSettings.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.ClassificationColumnSettings.DataType)
                );

            // The query is lazy, so conditions are converted only when ClassificationSettings or
            // later code enumerates it; a bad clause throws at that point, not necessarily in this
            // method.
            var rules =
                from r in serializationModel.ClassificationRules
                select new ClassificationRule(ToDomainModel(r.Condition), r.Label, r.Id);

            return new ClassificationSettings(classificationColumn, rules);
        }

        // Children are converted eagerly into an array, so an unknown child type throws while the
        // group is being built; the operator is mapped by name.
        private ClassificationClauseGroup ToDomainModel(SClassificationClauseGroup clause)
        {
            return new ClassificationClauseGroup(clause.Children.Select(ToDomainModel).ToArray(),
                EnumTypeHelper.ConvertByName<LogicalOperator>(clause.LogicalOperator));
        }

        // Dispatches on the runtime type: groups recurse through the group overload, and column
        // clauses pick a domain comparison from their concrete type. A null clause fails both type
        // tests and reaches the final throw, as does any other clause type.
        private ClassificationClause ToDomainModel(SClassificationClause clause)
        {
            if (clause is SClassificationClauseGroup group)
                return ToDomainModel(group);
            else if (clause is SClassificationColumnClause c)
            {
                var column = _localColumnReferenceConverter.ToDomainModel(c.Column);
                // Not is read from the shared base record, and only the compared value differs per
                // case. Matches gets a lazy Select over its values, and an unrecognised column
                // clause subtype throws ArgumentOutOfRangeException.
                return
                c switch
                {
                    SEqualClause col => new Equal(column, c.Not, col.Value),
                    SGreaterThanClause col => new GreaterThan(column, c.Not, col.Value),
                    SGreaterThanOrEqualClause col => new GreaterThanOrEqual(column, c.Not, col.Value),
                    SLessThanClause col => new LessThan(column, c.Not, col.Value),
                    SLessThanOrEqualClause col => new LessThanOrEqual(column, c.Not, col.Value),
                    SMatchesClause col => new Matches(column, c.Not, col.Values.Select(ToDomainModel)),
                    _ => throw new ArgumentOutOfRangeException(nameof(c))
                };
            }
            else
                throw new ArgumentOutOfRangeException(nameof(clause), clause, null);
        }

        // IsSingle is tested before IsZeroOrMore, so a record with both flags set becomes
        // SingleCharacter. With neither flag set, StringCondition is used whatever its value.
        private static MatchCondition ToDomainModel(SMatchesCondition condition)
        {
            if (condition.IsSingle)
                return MatchCondition.SingleCharacter;
            if (condition.IsZeroOrMore)
                return MatchCondition.ZeroOrMoreCharacters;
            return MatchCondition.StringCondition(condition.StringCondition);
        }
    }
}
