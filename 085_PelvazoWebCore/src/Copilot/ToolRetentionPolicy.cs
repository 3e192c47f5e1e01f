namespace Pelvazo.Web.Core.Copilot
{
    /// <summary>
    /// Whether a tool result stays in the chat history that is sent to the model.
    /// </summary>
    public enum ToolRetentionPolicy
    {
        /// <summary>
        /// Keep the tool result in the LLM chat context.
        /// For SQL query results, will contain the entire results, including extensive numeric data.
        /// </summary>
        Keep,
        /// <summary>
        /// Discard the tool result from the LLM chat context, and instead create your own message.
        /// For SQL query results, you should create a message containing a short summary of the data.
        /// </summary>
        Discard
    }
}
