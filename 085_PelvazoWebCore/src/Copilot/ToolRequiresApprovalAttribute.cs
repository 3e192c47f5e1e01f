/*
 * Marks a tool method as needing approval; it carries no data.
 */
namespace Pelvazo.Web.Core.Copilot;

[AttributeUsage(AttributeTargets.Method)]
public class ToolRequiresApprovalAttribute : Attribute
{
}
