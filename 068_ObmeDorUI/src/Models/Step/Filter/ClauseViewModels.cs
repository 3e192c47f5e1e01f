/*
 * Wraps filter clause state in view models exposed to TypeScript, turning typed clause expressions
 * into plain strings and enum values and back. RelationshipClauseViewModel works on a relationship
 * clause with a local (foreign key) and a remote (primary key) expression. ClauseViewModel works
 * on a single clause that compares one column against a value expression. Each getter reads the
 * current expression variant (column, literal or parameter) and reports either its kind or its
 * string. The type setters swap in a factory-built expression, while the value setters fill in the
 * expression that is already there, so a caller should set the type before the value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.Step.Filter
{
    [UsedInTypeScript]
    public class RelationshipClauseViewModel
    {
        /// <summary>
        /// The clause state that every property reads and writes directly; the view model keeps no
        /// copy of Not, Operator or the expressions.
        /// </summary>
        private readonly IRelationshipClauseState _clause;
        private readonly IPipeline _foreignKey;
        private readonly IPipeline _primaryKey;
        /// <summary>
        /// Used to resolve local column ids typed as strings, and used as the remote schema when
        /// the foreign and primary key pipelines are equal.
        /// </summary>
        private readonly IPipelineTableSchema _localSchema;
        
        internal RelationshipClauseViewModel(IRelationshipClauseState clause, IReadOnlyList<Guid> path, IPipeline foreignKey, IPipelineTableSchema localSchema, IPipeline primaryKey)
        {
            _clause = clause;
            _foreignKey = foreignKey;
            _primaryKey = primaryKey;
            _localSchema = localSchema;
            Path = path;
        }

        public Guid Id => _clause.Id;

        public bool Not
        {
            get => _clause.Not;
            set => _clause.Not = value;
        }

        public OperatorType Operator
        {
            get => _clause.Operator;
            set => _clause.Operator = value;
        }

        /// <summary>
        /// A null foreign key expression is reported as Empty, so the UI can tell "no expression"
        /// apart from the three real kinds.
        /// </summary>
        public ClauseExpressionType LocalExpressionType
        {
            get => _clause.ForeignKeyExpression?.Match(
                column => ClauseExpressionType.Column,
                literal => ClauseExpressionType.Literal,
                parameter => ClauseExpressionType.Parameter
            ) ?? ClauseExpressionType.Empty;

            set
            {
                // Re-selecting the current kind returns early. Otherwise the replacement from the
                // factory would discard the column, literal or parameter already entered.
                if (value == LocalExpressionType)
                {
                    return;
                }

                _clause.ForeignKeyExpression = new FlexibleRelationshipForeignKeyClauseExpressionFactory().CreateForeignKeyRelationshipClauseExpression(value);
            }
        }

        public string? LocalValueExpression
        {
            // Each variant is flattened to one string: the column id, the literal's raw value, or
            // the parameter name.
            get => _clause.ForeignKeyExpression?.Match(
                column => (string?)column.Column.ColumnId,
                literal => literal.Value,
                parameter => (string)parameter.Name
            );
            set
            {
                // Without an expression there is nothing to fill in, so the value is dropped
                // silently. The kind has to be chosen first.
                if (_clause.ForeignKeyExpression is not { } expression)
                {
                    return;
                }
                expression.Switch(
                  column =>
                  {
                      // A column id that does not resolve in the local schema, including a null
                      // id, is stored as a NullLocalColumnReference instead of failing.
                      column.Column = _localSchema[new ColumnId(value)] is { } schema ? new LocalColumnReference(schema) : new NullLocalColumnReference();
                  },
                  literal => literal.SetValue(value!),
                  parameter => parameter.SetParameter(new ParameterName(value!))
              );
            }
        }

        /// <summary>
        /// Only the column variant has a display name. Literals and parameters give null, and so
        /// does a missing expression.
        /// </summary>
        public string? LocalValueExpressionName => _clause.ForeignKeyExpression?.Match(
                    column => column.Column,
                    literal => null,
                    parameter => null
                )?.Name;

        public ClauseExpressionType RemoteExpressionType
        {
            get => _clause.PrimaryKeyExpressionState?.Match(
                column => ClauseExpressionType.Column,
                literal => ClauseExpressionType.Literal,
                parameter => ClauseExpressionType.Parameter
            ) ?? ClauseExpressionType.Empty;

            // Works like LocalExpressionType but uses the primary key factory, so a different kind
            // drops the previous remote value.
            set
            {
                if (value == RemoteExpressionType)
                {
                    return;
                }

                _clause.PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyClauseExpressionFactory().CreatePrimaryKeyRelationshipClauseExpression(value);
            }
        }

        public string? RemoteValueExpression
        {
            get => _clause.PrimaryKeyExpressionState?.Match(
                column => (string?)column.Column.ColumnId,
                literal => literal.Value,
                parameter => (string)parameter.Name
            );
            set
            {
                // As on the local side, an unset remote expression makes this setter a no-op.
                if (_clause.PrimaryKeyExpressionState is not { } expression)
                {
                    return;
                }

                // Unlike the local side, this builds a new expression state of the same variant
                // and assigns it, rather than changing the existing one in place.
                _clause.PrimaryKeyExpressionState = expression.Match(
                    column => CreateRemoteColumnExpression(value!),
                    literal => new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(value!),
                    parameter => new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(new ParameterName(value!))
                );
            }
        }

        private IFlexibleRelationshipPrimaryKeyClauseExpressionState CreateRemoteColumnExpression(string value)
        {
            // Only the id is known here. The full reference is obtained through GetLatestReference
            // against the chosen schema.
            var localColumnReference = new LocalColumnReference(new ColumnId(value), null, null);
            var schema = _foreignKey.Equals(_primaryKey) ? _localSchema : _primaryKey.Schema; // Note: compare to the originating pipeline (not its dependencies) in case there is a self-join.
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(localColumnReference.GetLatestReference(schema!)));
        }

        /// <summary>
        /// Unlike LocalValueExpressionName, this reads Name from the column reference held by the
        /// remote column state.
        /// </summary>
        public string? RemoteValueExpressionName => _clause.PrimaryKeyExpressionState?.Match(
                    column => column.Column.Name,
                    literal => null,
                    parameter => null
                );

        /// <summary>
        /// Assigned only by the constructor and passed through unchanged.
        /// </summary>
        public IReadOnlyList<Guid> Path { get; private set; }

    }

    /// <summary>
    /// Binds one filter clause to a single schema. Its Column and ValueExpression strings both
    /// resolve against that schema, following the same type-then-value order as the relationship
    /// view model.
    /// </summary>
    [UsedInTypeScript]
    public class ClauseViewModel
    {
        private readonly Clause _clause;
        private readonly IPipelineTableSchema _schema;

        internal ClauseViewModel(Clause clause, IReadOnlyList<Guid> path, IPipelineTableSchema schema)
        {
            _clause = clause;
            _schema = schema;
            Path = path;
        }

        public Guid Id => _clause.Id;

        public string? Column
        {
            get => (string?)_clause.Column.ColumnId;
            // Both an unknown id and a null id leave a NullLocalColumnReference, so Column may
            // read back differently from what was set.
            set => _clause.Column = _schema[new ColumnId(value)] is { } schema ? new LocalColumnReference(schema) : new NullLocalColumnReference();
        }

        public string? ColumnName => (string?)_clause.Column.Name;

        public bool Not
        {
            get => _clause.Not;
            set => _clause.Not = value;
        }

        public OperatorType Operator
        {
            get => _clause.Operator;
            set => _clause.Operator = value;
        }

        public ClauseExpressionType ExpressionType
        {
            get => _clause.ValueExpression?.Match(
                column => ClauseExpressionType.Column,
                literal => ClauseExpressionType.Literal,
                parameter => ClauseExpressionType.Parameter
            ) ?? ClauseExpressionType.Empty;

            set
            {
                // Keeps the current value expression when the same kind is chosen again. Changing
                // the kind replaces it with the factory's expression.
                if (value == ExpressionType)
                {
                    return;
                }

                _clause.ValueExpression = new FilterClauseExpressionFactory().CreateFilterClauseExpression(value);
            }
        }

        public string? ValueExpression
        {
            get => _clause.ValueExpression?.Match(
                column => (string?)column.Column.ColumnId,
                literal => literal.Value,
                parameter => (string?)parameter.Name
            );
            set
            {
                // Does nothing until ExpressionType has created an expression.
                if (_clause.ValueExpression is not { } expression)
                {
                    return;
                }

                // All three variants are updated in place on the existing expression object.
                expression.Switch(
                    column =>
                    {
                        column.Column = _schema[new ColumnId(value)] is { } schema ? new LocalColumnReference(schema) : new NullLocalColumnReference();
                    },
                    literal => literal.SetValue(value!),
                    parameter => parameter.SetParameter(new ParameterName(value!))
                );
            }
        }

        /// <summary>
        /// The name comes from the column reference when the expression is a column. Otherwise the
        /// result is null.
        /// </summary>
        public string? ValueExpressionName => _clause.ValueExpression?.Match(
                    column => column.Column,
                    literal => null,
                    parameter => null
                )?.Name;

        public IReadOnlyList<Guid> Path { get; private set; }
    }

    /// <summary>
    /// Base for clause group view models, which expose only an id and the logical operator that
    /// joins their members.
    /// </summary>
    [UsedInTypeScript, SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "Used in TypeScript")]
    public abstract class ClauseGroupViewModel
    {
        public abstract Guid Id { get; }

        public abstract LogicalOperator LogicalOperator { get; set; }
    }
}
