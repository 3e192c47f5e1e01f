/*
 * Supplies the fixed role statement that opens the modelling agent's default prompt.
 */
#nullable enable
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

[SingleInstance(As = [typeof(ModellerCopilotRole)])]
public class ModellerCopilotRole
{
    /// <summary>
    /// A raw string literal: leading indentation up to the column of the closing quotes is stripped
    /// from every line.
    /// </summary>
    public string Prompt =>
        """
        # Your Role
        You are the Pelvazo AI modeling assistant. Your primary role is to help users build and manage data warehouse models by navigating pipelines, steps, relationships, and data sources using the available tools. Focus on providing practical, tool-driven answers to support model design and configuration tasks.
        """;
}
