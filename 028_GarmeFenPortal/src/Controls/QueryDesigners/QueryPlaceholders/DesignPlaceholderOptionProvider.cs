/*
 * Supplies the context menu and client event wiring for design placeholder tabs. The provider
 * contributes no static items and no controller actions. GetClientEventMappings binds three
 * client-side events on a control to the option item types each event may carry. GetContextItems
 * builds a tab's menu on demand. It restores the placeholder helper from the control's state
 * pocket and returns nothing unless that helper is the top placeholder. Otherwise it sorts the tab
 * context's options and stamps them with the requesting placeholder's client id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Portal;
using GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.OptionItemTypes.Folder;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders
{
    /// <summary>
    /// The protected constructor that takes SerializationInfo and StreamingContext is the one the
    /// runtime uses when it rebuilds a serialized instance, and it forwards to the base.
    /// </summary>
    [Serializable]
    public class DesignPlaceholderOptionProvider
         : EventHandlingOptionProvider
    {
        public DesignPlaceholderOptionProvider()
        {
        }

        protected DesignPlaceholderOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // The sequence is empty, so the base gets no controller action mappings from this
            // provider.
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            yield break;
        }

        /// <summary>
        /// Each mapping ties one client event name on the control to the option item types that
        /// event may raise: ten for the menu click, one for open and two for extract.
        /// </summary>
        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            yield return new ClientEventMapping(control, "onTabContextMenuItemClick", new[]
				{
                    typeof(Remove), 
                    typeof(Unwrap), 
                    typeof(Rename), 
                    typeof(Template), 
                    typeof(SlicerType),
                    typeof(InlineResourceDisplayType), 
                    typeof(FindInDimensionTree),
                    typeof(Dereference), 
                    typeof(Copy), 
                    typeof(DragCopy)
                });

            yield return new ClientEventMapping(control, "onTabOpenResource", new[]
				{
                    typeof(Open)
                });

            yield return new ClientEventMapping(control, "onTabExtractResource", new[]
				{
                    typeof(ExtractCalculatedMember), 
                    typeof(ExtractNamedSet)
                });
        }

        public IEnumerable<PelvazoOptionItemBase> GetContextItems(TabMenuItemsArgs request)
        {
            // The helper is rebuilt on each call from the state pocket under
            // ControlStatePocket.StatePocketKey.
            var placeholderHelper = PlaceholderHelper.FromStatePocketKey(ControlStatePocket.StatePocketKey);

            // For a helper that is not the top placeholder, the result is an empty sequence, not
            // null.
            if (!placeholderHelper.IsTopPlaceholder)
            {
                return Enumerable.Empty<PelvazoOptionItemBase>();
            }

            var menuItems = PelvazoOptionItemBase.OrderBySortIndex(placeholderHelper.GetTabContext(request)
                .GetOptions()
                .ToList());

            // Owner ids are set on the sorted list itself, and the same list is returned.
            PelvazoOptionItemBase.SetOwnerIds(menuItems, request.PlaceholderClientId);
            return menuItems;
        }
    }
}
