using System;

namespace GarmeFen.Core
{
    /// <summary>
    /// Resolves help/documentation URLs for UI and error messages.
    /// </summary>
    /// <serviceName>HelpUrlGenerator</serviceName>
    public interface IHelpUrlGenerator
    {
        /// <summary>
        /// Returns the generic help URL for the specified context.
        /// </summary>
        /// <summary>
        /// The base address of the online help (the client builds its help links on it).
        /// </summary>
        string LearningHubBaseUrl { get; }

        string Url(string context);

        /// <summary>
        /// Returns the help URL for a specific property or UI element
        /// within the <see cref="InAppHelpContextKeys.ForwardProperties"/> context.
        /// </summary>
        /// <param name="key">The property key (e.g. "salmples-cube-url").</param>
        string ForTooltip(string key);

        /// <summary>
        /// Returns the help URL for a specific property or UI element within a given context.
        /// </summary>
        /// <param name="contextKey">The context key (e.g. <see cref="InAppHelpContextKeys.ForwardProperties"/>).</param>
        /// <param name="key">The property key (e.g. "salmples-cube-url").</param>
        string ForTooltip(string contextKey, string key);

        /// <summary>
        /// Returns the help URL for a specific error.
        /// Appends "#error-key" anchor in <see cref="InAppHelpContextKeys.ProblemResolutionDetails"/> context.
        /// </summary>
        /// <param name="key">The error key to locate within the error codes page.</param>
        string ForError(string key);

        /// <summary>
        /// Resolves the help URL for the specified exception.
        /// </summary>
        /// <param name="exception">The exception that occurred.</param>
        string ForError(Exception exception);

        /// <summary>
        /// Returns the help URL for a specific knowledge base article.
        /// </summary>
        /// <param name="kbId">The knowledge base article identifier (e.g. "kb-123").</param>
        /// <remarks>
        /// KB IDs follow the pattern "kb-{id}" and redirect to the corresponding Zendesk article.
        /// </remarks>
        string KnowledgeBase(string kbId);

        /// <summary>
        /// Returns the base URL for the documentation server.
        /// </summary>
        string DocsBaseUrl();
    }
}
