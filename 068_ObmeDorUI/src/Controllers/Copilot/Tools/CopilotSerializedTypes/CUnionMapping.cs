/*
 * Records for three kinds of union column mapping, each passing a fixed tag string to the
 * CUnionMapping base constructor.
 */
namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CBothSideUnionMapping(
    string InColumnId,
    string UnionColumnId,
    CDataType UnionColumnDataType,
    CColumnUpdateOptions Options) : CUnionMapping("both");

public record CHostSideOnlyUnionMapping(
    string InColumnId,
    CColumnUpdateOptions Options) : CUnionMapping("this");

/// <summary>
/// Only this kind carries a CDatabaseObjectName and no Options.
/// </summary>
public record CUnionSideOnlyUnionMapping(
    string UnionColumnId,
    CDatabaseObjectName Name,
    CDataType DataType) : CUnionMapping("other");
