/*
 * Exercises how ribbon option providers register per page and serve ribbon items and postbacks.
 * Each test first calls NewPage to install a fresh page-key provider. A provider constructed after
 * that shows up in the options that GlobalOptions.ForPageKey returns for that key, whether or not
 * it is bound, so tests never see each other's providers. A provider supplies items through
 * GetItems and is shown or hidden through Advertising. Once bound to a control, it routes
 * postbacks to that control's handler through its mapping table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Resources;
using Xunit;

public class OptionProviderTests
{
    /// <summary>
    /// Used only as a type key: it names the ribbon item and selects the postback mapping.
    /// </summary>
    class Save { }

    /// <summary>
    /// Each instance has a random GUID key and recognises only that key, so every test works on a
    /// page no other test has touched.
    /// </summary>
    class FixedPageKey : IPageKeyProvider
    {
        public string Current { get; } = Guid.NewGuid().ToString();
        public void MarkCurrentAsKnown() { }
        public bool IsKnownPage(string pageKey) => pageKey == Current;
    }

    class Button : Control
    {
        /// <summary>
        /// Records the item passed to each handler call, so a test can check which item instance
        /// reached the control.
        /// </summary>
        public readonly List<PelvazoOptionItemBase> Clicked = new List<PelvazoOptionItemBase>();
        public void Ribbon_Save(object sender, OptionItemEventArgs e) => Clicked.Add(e.Item);
    }

    class ButtonOptionProvider : ControlOptionProvider<Button>
    {
        /// <summary>
        /// Feeds Advertising, so a test can hide or show the provider's items without creating a
        /// new provider.
        /// </summary>
        public bool Shown = true;
        /// <summary>
        /// Counts how many times GetItems is enumerated; since items are cached, this shows when a
        /// rebuild actually happened.
        /// </summary>
        public int Built;
        public override bool Advertising => Shown;
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(Button control)
        {
            // Maps the Save item type to the bound button's handler; mappings are produced only
            // from a bound control.
            yield return new PelvazoOptionItemMapping(typeof(Save), control.Ribbon_Save);
        }
        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions() => Enumerable.Empty<PelvazoOptionItemMapping>();
        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            Built++;
            yield return new PelvazoOptionItemBase { Name = typeof(Save), Enabled = true };
        }
    }

    /// <summary>
    /// Must run before any provider is created, because the page key installed here is what later
    /// providers and GlobalOptions.ForPageKey resolve.
    /// </summary>
    static string NewPage()
    {
        var key = new FixedPageKey();
        PageKey.SetProvider(key);
        return key.Current;
    }

    [Fact]
    public void PostbackOfARibbonItemRunsTheBoundControlsHandlerWithTheProvidersUpdatedItem()
    {
        var page = NewPage();
        var provider = new ButtonOptionProvider();
        var button = new Button();
        provider.Bind(button);

        var posted = new PelvazoOptionItemBase { Name = typeof(Save), Checked = true, Value = "x" };
        // Yields only providers whose bound control has a mapping for the posted item's Name; here
        // that is exactly the one bound provider.
        foreach (var p in GlobalOptions.ForPageKey(page).ControlOptionProvidersFor(posted))
        {
            p.HandlePostbackEvent(posted);
        }

        var handled = Assert.Single(button.Clicked);
        // The handler receives the provider's own cached item, not the posted object, and the
        // following asserts show the posted Checked and Value were copied onto it.
        Assert.Same(provider.Items.Single(), handled);
        Assert.True(handled.Checked);
        Assert.Equal("x", handled.Value);
    }

    [Fact]
    public void RibbonShowsOnlyAdvertisingProvidersAndRebuildsWhenMarkedDirty()
    {
        var page = NewPage();
        var provider = new ButtonOptionProvider();
        var options = GlobalOptions.ForPageKey(page);
        Assert.Single(options.Items);
        // The second read does not rebuild: Built stays at 1 because the item list is cached until
        // MarkAsDirty.
        Assert.Single(options.Items);
        Assert.Equal(1, provider.Built);

        provider.Shown = false;
        // MarkAsDirty makes the next read check Advertising again, and with Shown false the item
        // disappears from the ribbon.
        provider.MarkAsDirty();
        Assert.Empty(options.Items);

        provider.Shown = true;
        provider.MarkAsDirty();
        Assert.Single(options.Items);
        // Built reaches 2 rather than 3, so the items are not rebuilt while the provider is
        // hidden.
        Assert.Equal(2, provider.Built);
    }

    [Fact]
    public void UnboundProviderHandlesNothingAndARequestedTabIsFetchedOnce()
    {
        var page = NewPage();
        new ButtonOptionProvider();
        var options = GlobalOptions.ForPageKey(page);
        // Without Bind there is no control to map to, so no provider answers for the posted item.
        Assert.Empty(options.ControlOptionProvidersFor(new PelvazoOptionItemBase { Name = typeof(Save) }));

        options.RequestRibbonTabChange(typeof(Save));
        // The requested tab is handed out once and then cleared, which is why the next fetch
        // returns null.
        Assert.Equal(typeof(Save), options.FetchPreferredRibbonTab());
        Assert.Null(options.FetchPreferredRibbonTab());
    }
}
