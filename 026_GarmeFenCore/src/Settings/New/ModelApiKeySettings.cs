using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// The OpenAI API key the documentation search sends to the API service (for its embeddings) and the
    /// remote configuration may set. Kept secure.
    /// </summary>
    [SingleInstance]
    public class OpenAiApiKeySetting : StringSetting<ISystemSettingsStore>
    {
        public OpenAiApiKeySetting(ISystemSettingsStore store) : base(store) { }

        public override string Key => "OpenAiApiKey";

        public override bool IsSecureSetting => true;
    }

    /// <summary>The Anthropic API key the remote configuration may set. Kept secure.</summary>
    [SingleInstance]
    public class AnthropicApiKeySetting : StringSetting<ISystemSettingsStore>
    {
        public AnthropicApiKeySetting(ISystemSettingsStore store) : base(store) { }

        public override string Key => "AnthropicApiKey";

        public override bool IsSecureSetting => true;
    }
}
