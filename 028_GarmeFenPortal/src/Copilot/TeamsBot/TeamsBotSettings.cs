using System;
using System.Configuration;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// Where each Teams bot environment's host answers, from appSettings <c>TeamsBot.{environment}.BaseUrl</c> and
    /// <c>TeamsBot.{environment}.PrivateKey</c> (the RSA key, as XML, that signs notification requests; none: unsigned).
    /// The environment is written as <see cref="TeamsBotEnvironment"/> names it (its number where it has no name).
    /// </summary>
    [SingleInstance]
    public class TeamsBotSettings
    {
        public TeamsBotEnvironmentSettings GetSettingsForEnvironment(TeamsBotEnvironment environment)
        {
            // Disabled means the conversation did not come through a Teams bot, so there is nothing to send to.
            string baseUrl = environment == TeamsBotEnvironment.Disabled ? null : ConfigurationManager.AppSettings[$"TeamsBot.{environment}.BaseUrl"];
            if (string.IsNullOrWhiteSpace(baseUrl))
                throw new InvalidOperationException($"No Teams bot is configured for environment {environment}.");

            return new TeamsBotEnvironmentSettings(baseUrl, ConfigurationManager.AppSettings[$"TeamsBot.{environment}.PrivateKey"]);
        }
    }

    /// <summary>
    /// One Teams bot host: its address and the key notification requests to it are signed with.
    /// </summary>
    public record TeamsBotEnvironmentSettings(string BaseUrl, string PrivateKey);
}
