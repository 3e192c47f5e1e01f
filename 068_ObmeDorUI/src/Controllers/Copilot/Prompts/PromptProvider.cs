/*
 * Builds copilot prompt text from Markdown templates embedded in the executing assembly by reading
 * each template, then swapping its {{Key}} placeholders for values. The modeller and tool-retry
 * prompts both take the core concepts text plus a UI context section, itself a filled template
 * chosen by the active resource's type.
 */
using System;
using System.Linq;
using System.Reflection;
using Pelvazo.Reflection;

namespace ObmeDor.UI.Controllers.Copilot.Prompts
{
    public static class PromptProvider
    {
        public static string GetCoreConcepts() => ReadPromptFile("CoreConcepts.md");

        public static string GetModellerCopilotPrompt(string coreConcepts, ActiveModellerResource activeModellerResource) =>
            GetPrompt("ModellerCopilotPrompt.md", ("CoreConcepts", coreConcepts), ("UIContext", GetUIContext(activeModellerResource)));

        public static string GetToolRetryPrompt(string coreConcepts, ActiveModellerResource activeModellerResource) =>
            GetPrompt("ToolRetry.md", ("CoreConcepts", coreConcepts), ("UIContext", GetUIContext(activeModellerResource)));

        /// <summary>
        /// Only the exact type "ModelResource" picks the model template; any other value, null
        /// included, uses the modeller one.
        /// </summary>
        static string GetUIContext(ActiveModellerResource activeModellerResource) =>
            activeModellerResource.ResourceType == "ModelResource"
                ? GetPrompt("UIContextModelResource.md", UIContextMappings(activeModellerResource))
                : GetPrompt("UIContextModellerResource.md", UIContextMappings(activeModellerResource));

        static (string Key, string Value)[] UIContextMappings(ActiveModellerResource activeModellerResource) =>
            [
                ("ModelName", activeModellerResource.ModelName),
                ("ResourceId", activeModellerResource.Id?.ToString() ?? "null"),
                ("ResourceType", activeModellerResource.ResourceType),
                ("ResourceName", activeModellerResource.Name)
            ];

        static string GetPrompt(string fileName, params (string Key, string Value)[] mappings) =>
            mappings.Aggregate(
                ReadPromptFile(fileName),
                (p, m) => p.Replace("{{" + m.Key + "}}", m.Value)
            );

        static string ReadPromptFile(string fileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The first manifest name ending with fileName wins, so a template name must not be
            // the suffix of another resource name.
            string resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(name => name.EndsWith(fileName));
            return StringResource.GetStringResource(assembly, resourceName);
        }
    }
}
