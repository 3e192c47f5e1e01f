/*
 * Builds the browser's text-entry and tooltip client objects from the modeller's providers under
 * an en-US content culture. It checks that every text collection yields an entry and that the
 * calendar and data-gateway tooltip namespaces both appear.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using Moq;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.Tooltips;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModellerClientTextsTests
    {
        // The browser's TextEntries and Tooltips objects: every collection the modeller lists reads its resources.
        [Fact]
        public void TheModellersTextsAndTooltipsReachTheClientObjects()
        {
            var culture = Mock.Of<ICultureProvider>(c => c.ContentCulture == CultureInfo.GetCultureInfo("en-US"));

            var texts = ((IEnumerable<ClientTextEntry>)new TextEntriesClientObjectBuilder(new IClientTextProvider[] { new ModellerClientTextProvider() }, culture).Build()).ToList();
            var tooltips = ((IEnumerable<NamespacedTooltips>)new TooltipsClientObjectBuilder(new TooltipsGenerator(), new ITooltipProvider[] { new ModellerTooltipProvider() }, culture).Build()).ToList();

            // Expects one client entry per text collection provider, so a collection that produces
            // no entry shows up as a count mismatch.
            Assert.Equal(new ModellerClientTextProvider().TextCollectionProviders.Count(), texts.Count);
            Assert.Contains(tooltips, t => t.TooltipNamespace == "ObmeDor.Tooltips.Calendar" && t.Tooltips.Count > 0);
            // The data-gateway namespace only has to be present; unlike the calendar namespace, it
            // is not required to hold tooltips.
            Assert.Contains(tooltips, t => t.TooltipNamespace == "Pelvazo.DataGatewayManagementTooltips");
        }
    }
}
