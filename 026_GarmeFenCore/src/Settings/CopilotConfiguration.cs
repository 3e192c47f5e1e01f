using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The language-model provider the assistant calls.
    /// </summary>
    public enum CopilotModelProvider
    {
        OpenAi,
        Anthropic,
        Gemini,
        Generic
    }

    /// <summary>
    /// One provider's connection: its key, model, reasoning effort and token limit.
    /// </summary>
    public class CopilotModelProviderConfiguration
    {
        public string ApiKey { get; set; }
        public string Model { get; set; }
        public string ReasoningEffort { get; set; }
        public int? MaxTokens { get; set; }
        /// <summary>
        /// The base address of the provider's chat-completions host (e.g. "https://host/v1/"); null takes the
        /// provider's public address where it has one.
        /// </summary>
        public string Endpoint { get; set; }
    }

    /// <summary>
    /// The assistant's model setup: the chosen provider and each provider's connection. Only a
    /// stored value marked IsCustomConfiguration is used; otherwise the built-in default applies.
    /// </summary>
    public class CopilotConfiguration
    {
        public bool IsCustomConfiguration { get; set; }
        public CopilotModelProvider ModelProvider { get; set; }
        public CopilotModelProviderConfiguration OpenAi { get; set; }
        public CopilotModelProviderConfiguration Anthropic { get; set; }
        public CopilotModelProviderConfiguration Gemini { get; set; }
        public CopilotModelProviderConfiguration Generic { get; set; }
    }

    /// <summary>
    /// The system-wide stored copilot configuration; none stored reads as not custom.
    /// </summary>
    [SingleInstance]
    public class CopilotConfigurationSetting : JsonSetting<ISystemSettingsStore, CopilotConfiguration>
    {
        public CopilotConfigurationSetting(ISystemSettingsStore store) : base(store) { }

        public override string Key => "CopilotConfiguration";
        protected override CopilotConfiguration DefaultValue => new CopilotConfiguration();
    }
}
