using Pelvazo.UI.OptionItems;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // An option item's id names its option type; the type is looked up in the item's own assembly, then in the
    // portal's, where the marker types live.
    public class PelvazoOptionItemBaseTests
    {
        private class OtherAssemblyOptionItem : PelvazoOptionItemBase { }

        [Fact]
        public void An_id_naming_a_portal_marker_type_resolves_on_an_item_from_another_assembly()
        {
            var item = new OtherAssemblyOptionItem { Id = "GarmeFen_Portal_OptionItemTypes_Separator" };

            Assert.Equal("GarmeFen.Portal.OptionItemTypes.Separator", item.Name.FullName);
        }
    }
}
