/*
 * Answers whether a user may access a named pipeline table.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.UI.OData.Security;

public interface IODataPipelineAccess
{
    bool HasAccess(UserId userId, PipelineTableName pipelineTableName);
}
