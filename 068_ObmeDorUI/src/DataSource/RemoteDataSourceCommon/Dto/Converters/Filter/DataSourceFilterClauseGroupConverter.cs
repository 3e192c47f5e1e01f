/*
 * Converts filter clause trees between the domain ClauseGroup and the process DTO ClauseGroup,
 * recursing in both directions. Leaf clauses are not converted here: callers pass a convertClause
 * delegate, so the same tree walk serves any clause type. Going out, each child is matched as a
 * clause or a group and wrapped in a ClauseNode tagged with its NodeType, and groups recurse back
 * through ToSerializationModel. Coming back, NodeType picks the branch, and groups recurse through
 * the public FromSerializationModel. Child order is kept both ways because Select preserves
 * sequence order.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.DataSource.Filter;
using DataSourceProcessDto = Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

/// <summary>
/// The data source filter clause group converter provides conversion between the domain filter clause group and the serialization model filter clause group dto.
/// </summary>
[SingleInstance(As = [typeof(IDataSourceFilterClauseGroupConverter)])]
public class DataSourceFilterClauseGroupConverter : IDataSourceFilterClauseGroupConverter
{
    /// <inheritdoc />
    public DataSourceProcessDto.Filter.ClauseGroup<TClauseDto> ToSerializationModel<TClause, TClauseDto>(
        ClauseGroup<TClause> clauseGroup,
        Func<TClause, TClauseDto> convertClause)
        where TClause : IFilterNode<TClause> =>
        new()
        {
            // The operator is written as its enum name text, and FromSerializationModel parses it
            // back with ConvertByText, so both sides must use the same names; an operator named
            // And travels as "And".
            GroupOperator = clauseGroup.LogicalOperator.ToString(),
            ChildNodes = clauseGroup.Children.Select(c => NodeToSerializationModel(c, convertClause)).ToList()
        };

    /// <summary>
    /// The group branch goes to ClauseGroupDto, which calls ToSerializationModel again, so a tree
    /// nested three groups deep produces DTOs nested three groups deep.
    /// </summary>
    private DataSourceProcessDto.Filter.ClauseNode<TClauseDto> NodeToSerializationModel<TClause, TClauseDto>(
        IFilterNode<TClause> node,
        Func<TClause, TClauseDto> convertClause)
        where TClause : IFilterNode<TClause> =>
        node.Match(
            clause => ClauseDto(clause, convertClause),
            group => ClauseGroupDto(group, convertClause));

    private static DataSourceProcessDto.Filter.ClauseNode<TClauseDto> ClauseDto<TClause, TClauseDto>(
        TClause clause,
        Func<TClause, TClauseDto> convertClause)
        where TClause : IFilterNode<TClause> =>
        new()
        {
            // For a leaf node only Clause is set, and ClauseGroup stays at its default.
            NodeType = DataSourceProcessDto.Filter.ClauseNodeType.Clause,
            Clause = convertClause(clause)
        };

    private DataSourceProcessDto.Filter.ClauseNode<TClauseDto> ClauseGroupDto<TClause, TClauseDto>(
        ClauseGroup<TClause> clauseGroup,
        Func<TClause, TClauseDto> convertClause)
        where TClause : IFilterNode<TClause> =>
        new()
        {
            // For a group node only ClauseGroup is set, and Clause stays at its default.
            NodeType = DataSourceProcessDto.Filter.ClauseNodeType.Group,
            ClauseGroup = ToSerializationModel(clauseGroup, convertClause)
        };

    /// <inheritdoc />
    public ClauseGroup<TClause> FromSerializationModel<TClause, TClauseDto>(
        DataSourceProcessDto.Filter.ClauseGroup<TClauseDto> clauseGroup,
        Func<TClauseDto, TClause> convertClause)
        where TClause : IFilterNode<TClause> =>
        new(clauseGroup.GroupOperator.ConvertByText<string, LogicalOperator>(),
            clauseGroup.ChildNodes.Select(c => FromSerializationModel(c, convertClause)).ToList());

    private IFilterNode<TClause> FromSerializationModel<TClause, TClauseDto>(
        DataSourceProcessDto.Filter.ClauseNode<TClauseDto> clauseNode,
        Func<TClauseDto, TClause> convertClause)
        where TClause : IFilterNode<TClause> =>
        clauseNode.NodeType switch
        {
            // The argument here is a ClauseGroup DTO, so this call resolves to the public overload
            // rather than recursing into this one; any NodeType other than Group or Clause throws
            // ArgumentOutOfRangeException.
            DataSourceProcessDto.Filter.ClauseNodeType.Group => FromSerializationModel(clauseNode.ClauseGroup, convertClause),
            DataSourceProcessDto.Filter.ClauseNodeType.Clause => convertClause(clauseNode.Clause),
            _ => throw new ArgumentOutOfRangeException(nameof(clauseNode.NodeType))
        };
}
