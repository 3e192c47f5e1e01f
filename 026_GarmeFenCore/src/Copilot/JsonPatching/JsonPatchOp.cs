/*
 * Lists the six JSON Patch operations, each mapped by its attribute to the lowercase op string
 * used in serialized JSON.
 */
using System.Text.Json.Serialization;

namespace GarmeFen.Core.Copilot.JsonPatching;

public enum JsonPatchOp
{
    [JsonStringEnumMemberName("add")]
    Add,
    [JsonStringEnumMemberName("remove")]
    Remove,
    [JsonStringEnumMemberName("replace")]
    Replace,
    [JsonStringEnumMemberName("move")]
    Move,
    [JsonStringEnumMemberName("copy")]
    Copy,
    [JsonStringEnumMemberName("test")]
    Test
}
