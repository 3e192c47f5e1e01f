/*
 * Defines the home welcome pane: an Angular bootstrap pane that loads a fixed HTML template, with
 * IsEphemeral overridden to true.
 */
using GarmeFen.Portal.Client.Welcome;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls
{
    internal class WelcomePane : AngularBootstrapPane
    {
        public WelcomePane() : base("BI/Portal/Client/Welcome/Welcome.html", WelcomeText.Label_Welcome, WebCoreContent.Images_help_svg, IconNames.Home)
        {
        }

        public override bool IsEphemeral => true;
    }
}
