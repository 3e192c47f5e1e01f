namespace GarmeFen.Core.Copilot;

/// <summary>
/// A class whose public methods marked <see cref="CopilotToolAttribute"/> are tools a copilot provider offers.
/// </summary>
public interface IToolSource
{
}
