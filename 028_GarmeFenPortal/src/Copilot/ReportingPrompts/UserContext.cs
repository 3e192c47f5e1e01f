/*
 * Builds the user-context part of a reporting prompt: a Markdown heading and the user's display
 * name, from one shared registered instance.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Copilot.ReportingPrompts
{
    [SingleInstance(As = [typeof(UserContext)])]
    public class UserContext
    {
        public string Prompt(string UserDisplayName)
        {
            return $"""
                    # User Context
                    User Display Name (Can be used for greetings or replies to make if more friendly): {UserDisplayName}
                    """;
        }
    }
}
