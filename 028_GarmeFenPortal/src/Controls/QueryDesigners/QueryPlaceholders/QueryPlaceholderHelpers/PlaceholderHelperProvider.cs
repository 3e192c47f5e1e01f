/*
 * Rebuilds placeholder helpers from state pockets. A pocket stores the helper's concrete Type
 * under HelperTypeKey. ForStatePocket creates that type through Activator, passing the pocket as
 * the single constructor argument, so every helper type needs a public constructor that takes the
 * pocket. It then attaches the current page's global options. StatePocketHasBeenInitialized
 * reports whether a type has been stored. The container registers the class as a single instance,
 * and Static holds a separate instance built over a new StatePocketProvider.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Presentation;
using GarmeFen.Resources.Connections;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks;
using Pelvazo.Olap.Query;
using Autofac;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers
{
    [SingleInstance(As = new[] { typeof(IPlaceholderHelperProvider) })]
    public class PlaceholderHelperProvider : IPlaceholderHelperProvider
    {
        private IStatePocketProvider gcs;
        private const string HelperTypeKey = "PlacholderHelperType";
        public static readonly IPlaceholderHelperProvider Static;

        public PlaceholderHelperProvider(IStatePocketProvider statePocketProvider)
        {
            gcs = statePocketProvider;
        }

        public PlaceholderHelper ForStatePocket(string statePocketKey)
        {
            var gcsPocket = gcs.GetStatePocketSafe(statePocketKey);

            // If no type was stored, the cast yields null and Activator.CreateInstance throws
            // ArgumentNullException; call StatePocketHasBeenInitialized first when that is
            // possible.
            var helper = (PlaceholderHelper)Activator.CreateInstance((Type)gcsPocket[HelperTypeKey], args: gcsPocket);
            // GlobalOptions are not taken from the pocket; they are set again for PageKey.Current
            // on every rebuild.
            helper.GlobalOptions = GlobalOptions.ForPageKey(PageKey.Current);

            return helper;
        }

        public bool StatePocketHasBeenInitialized(string statePocketKey)
        {
            var gcsPocket = gcs.GetStatePocketSafe(statePocketKey);
            // Any non-null value under the type key counts as initialized.
            return gcsPocket[HelperTypeKey] != null;
        }

        static PlaceholderHelperProvider()
        {
            Static = new PlaceholderHelperProvider(new StatePocketProvider());
        }
    }
}
