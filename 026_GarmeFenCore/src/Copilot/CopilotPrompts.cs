using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Copilot
{
    /// <summary>How every agent answers: the rules shared by the reporting, talk-data-to-me and modeller prompts.</summary>
    [SingleInstance]
    public class CopilotResponseGuidelines
    {
        public string Prompt =>
            """
            # Response Guidelines
            - Answer in the language the user writes in, briefly and to the point.
            - Use Markdown: short paragraphs, bullet points for lists, tables only for tabular data.
            - Base every statement on the conversation and on tool results; do not invent names, links, numbers or features.
            - When a request is unclear or cannot be done with the available tools, say so and ask or explain what is possible.
            - Do not show identifiers, JSON or internal property names unless the user asks for them.
            """;
    }

    /// <summary>The documentation agent's prompt: the product documentation as its only source.</summary>
    [SingleInstance(As = [typeof(DocumentationAgentPrompt), typeof(ICustomizablePrompt)])]
    public class DocumentationAgentPrompt : CustomizablePrompt
    {
        private readonly CopilotResponseGuidelines _responseGuidelines;

        public DocumentationAgentPrompt(PromptOverrideStore promptOverrideStore, CopilotResponseGuidelines responseGuidelines)
            : base(promptOverrideStore)
        {
            _responseGuidelines = responseGuidelines;
        }

        public override string PromptKey => "Documentation Agent";

        public override string OverridablePrompt() =>
            $"""
            You are the product's documentation assistant. Answer questions about using the product from its documentation,
            which the documentation tools search and read; cite the documents you used as Markdown links.

            {_responseGuidelines.Prompt}
            """;

        /// <summary>
        /// The user's override or the default text, then what the user is looking at: the product version and,
        /// when a resource is open, its type.
        /// </summary>
        public string Prompt(string userId, string userDisplayName, string resourceTypeName, string productVersion)
        {
            var context = $"# Context\nUser Display Name: {userDisplayName}\nProduct version: {productVersion}";
            if (!string.IsNullOrEmpty(resourceTypeName))
                context += $"\nThe user has a {resourceTypeName} open.";
            return $"{GetPromptOverride(userId) ?? OverridablePrompt()}\r\n\r\n{context}";
        }
    }
}

namespace GarmeFen.Core.Copilot.Prompts
{
    /// <summary>The system prompt of an agent retrying after one of its tool calls failed.</summary>
    [SingleInstance]
    public class GenericToolRetryAgentPrompt
    {
        /// <summary>The retry rules, then the mode's core concepts (empty when the mode gives none).</summary>
        public string Prompt(string coreConcepts)
        {
            var prompt = """
                # Tool Retry
                The previous tool call failed. Read the error message, correct the arguments (names, identifiers, paths or
                values it points at) and call the tool again. Use only values from the conversation or from earlier tool
                results. If the error shows the request cannot be done, stop retrying and explain why to the user.
                """;
            return string.IsNullOrEmpty(coreConcepts) ? prompt : $"{prompt}\r\n\r\n{coreConcepts}";
        }
    }
}
