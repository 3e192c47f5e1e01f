/*
 * Converts filter trees between the domain ClauseGroup model and the API DTO model, in both
 * directions. A group becomes a DTO that holds its operator as text and a list of child nodes.
 * Each child is either a single clause, handed to the injected clause converter, or a nested
 * group, handled by recursion back into the group conversion. Recursion depth follows the nesting
 * of the tree, and a group with no children maps to an empty child list.
 */
using ObmeDor.Serialization.Converters;
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.DataSource.Filter;
using ApiFilter = Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter
{
    public class FilterClauseGroupConverter<TClauseDto, TClause> : IFilterClauseGroupConverter<TClauseDto, TClause> where TClause : IFilterNode<TClause>
    {
        private readonly IClauseConverter<TClauseDto, TClause> _clauseConverter;

        public FilterClauseGroupConverter(IClauseConverter<TClauseDto, TClause> clauseConverter)
        {
            _clauseConverter = clauseConverter;
        }

        public ApiFilter.ClauseGroup<TClauseDto> ToSerializationModel(ClauseGroup<TClause> clauseGroup)
        {
            // The operator is written with the enum's ToString and parsed back through
            // ConvertByText in FromSerializationModel, so the two conversions must stay in step.
            var clauseGroupDto = new ApiFilter.ClauseGroup<TClauseDto>
            {
                GroupOperator = clauseGroup.LogicalOperator.ToString(),
                ChildNodes = clauseGroup.Children
                    .Select(NodeToSerializationModel)
                    .ToList()
            };

            return clauseGroupDto;
        }

        private ApiFilter.ClauseNode<TClauseDto> NodeToSerializationModel(IFilterNode<TClause> node)
        {
            return node.Match(
                clause =>
                {
                    return ClauseDto(clause);
                },
                group =>
                {
                    return ClauseGroupDto(group);
                });
        }

        private ApiFilter.ClauseNode<TClauseDto> ClauseDto(TClause clause)
        {
            return new ApiFilter.ClauseNode<TClauseDto>
            {
                NodeType = ApiFilter.ClauseNodeType.Clause,
                Clause = _clauseConverter.ToSerializationModel(clause)
            };
        }

        private ApiFilter.ClauseNode<TClauseDto> ClauseGroupDto(ClauseGroup<TClause> clauseGroup)
        {
            return new ApiFilter.ClauseNode<TClauseDto>
            {
                NodeType = ApiFilter.ClauseNodeType.Group,
                ClauseGroup = ToSerializationModel(clauseGroup)
            };
        }

        public ClauseGroup<TClause> FromSerializationModel(ApiFilter.ClauseGroup<TClauseDto> clauseGroup)
        {
            return new ClauseGroup<TClause>(clauseGroup.GroupOperator.ConvertByText<string, LogicalOperator>(), clauseGroup.ChildNodes.Select(FromSerializationModel).ToList());
        }

        private IFilterNode<TClause> FromSerializationModel(ApiFilter.ClauseNode<TClauseDto> clauseNode)
        {
            // Only NodeType decides which property is read, so a Group node's Clause and a Clause
            // node's ClauseGroup are ignored.
            switch (clauseNode.NodeType)
            {
                case ApiFilter.ClauseNodeType.Group:
                    return FromSerializationModel(clauseNode.ClauseGroup);
                case ApiFilter.ClauseNodeType.Clause:
                    return _clauseConverter.FromSerializationModel(clauseNode.Clause);
            }

            // Any other NodeType value, such as an undefined enum number, fails with
            // ArgumentOutOfRangeException rather than yielding a null node.
            throw new ArgumentOutOfRangeException(nameof(clauseNode));
        }
    }
}
