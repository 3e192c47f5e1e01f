/*
 * Tells a ClauseNode whether it holds a group or a clause.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Filter
{
    public enum ClauseNodeType { Group, Clause }
}
