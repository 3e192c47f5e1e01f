/*
 * Turns transfer-form default clause groups into domain clause groups, inbound only. The injected
 * group converter handles the group itself and is handed the private per-clause mapping as a
 * delegate, which picks a concrete clause type from each clause's operator.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter
{
    using System;
    using Autofac.AttributeExtensions;
    using Pelvazo.DataSourceProcess.Api.Dto.Filter;
    using ObmeDor.DataSource.Filter;
    using ClauseGroup = ObmeDor.DataSource.Filter.ClauseGroup<ObmeDor.DataSource.Filter.IDefaultClause>;
    using DefaultClause = Pelvazo.DataSourceProcess.Api.Dto.Filter.DefaultClause;

    [SingleInstance(As = new[] { typeof(IDefaultClauseConverter) })]
    public class DefaultClauseConverter : IDefaultClauseConverter
    {
        private readonly IDataSourceFilterClauseGroupConverter clauseGroupConverter;

        public DefaultClauseConverter(
            IDataSourceFilterClauseGroupConverter clauseGroupConverter)
        {
            this.clauseGroupConverter = clauseGroupConverter;
        }

        // The method group binds to the private static overload taking one DefaultClause, the only
        // overload matching the delegate's shape.
        public ClauseGroup FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Filter.ClauseGroup<DefaultClause> clauseGroup)
        {
            return this.clauseGroupConverter.FromSerializationModel<IDefaultClause, DefaultClause>(clauseGroup, FromSerializationModel);
        }

        private static IDefaultClause FromSerializationModel(DefaultClause clause)
        {
            // Equal and In keep both the column and parameter names, while HasValue keeps only the
            // column, so its ParameterName is dropped. Any other operator throws
            // ArgumentOutOfRangeException with the parameter name "ClauseOperator".
            switch (clause.ClauseOperator)
            {
                case DefaultClauseOperator.Equal:
                    return new EqualDefaultClause(clause.ColumnName, clause.ParameterName);
                case DefaultClauseOperator.HasValue:
                    return new HasValueDefaultClause(clause.ColumnName);
                case DefaultClauseOperator.In:
                    return new InDefaultClause(clause.ColumnName, clause.ParameterName);
                default:
                    throw new ArgumentOutOfRangeException(nameof(clause.ClauseOperator));
            }
        }
    }
}
