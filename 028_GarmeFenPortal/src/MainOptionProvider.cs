/*
 * Supplies the ribbon option items and postback handlers for the Main control, and keeps them out
 * of the pane. Postback actions bind each option item type to a handler on the given Main
 * instance. There are no controller actions. The item list comes from a MainOptions instance built
 * through FakeInjection, which contributes its quick launch tab items followed by its debug tab
 * items. The protected constructor lets the serializable provider be rebuilt from serialized
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;

using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.ItemTypes;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Debug;
using GarmeFen.Portal.OptionItemTypes.Help;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal
{
    [Serializable]
    public class MainOptionProvider : ControlOptionProvider<Main>
    {
        public MainOptionProvider()
        {
        }

        /// <summary>
        /// Deserialization constructor that hands the serialized state to the base provider.
        /// </summary>
        protected MainOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override bool DisplayedInPane
        {
            get { return false; }
        }

        #region postbackActions

        /// <summary>
        /// Each mapping pairs an option item type with the handler on this particular control that
        /// runs when that item posts back, so the sequence is built per control instance and is
        /// produced lazily.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(Main control)
        {
            yield return new PelvazoOptionItemMapping(typeof (DoPostBack), control.Ribbon_DoPostBack);
            yield return new PelvazoOptionItemMapping(typeof (TriggerItemsChanged), control.Ribbon_OptionItemsChanged);
            yield return new PelvazoOptionItemMapping(typeof (TriggerPortalTabsChanged), control.Ribbon_PortalPanesChanged);
            yield return new PelvazoOptionItemMapping(typeof (ThrowException), control.Ribbon_ThrowException);
            yield return new PelvazoOptionItemMapping(typeof (ThrowLocalizedException), control.Ribbon_ThrowLocalizedException);
            yield return new PelvazoOptionItemMapping(typeof (ClearCache), control.Ribbon_ClearCache);
            yield return new PelvazoOptionItemMapping(typeof (GarbageCollect), control.Ribbon_GarbageCollection);
            yield return new PelvazoOptionItemMapping(typeof (ReloadCss), control.Ribbon_ReloadCss);
            yield return new PelvazoOptionItemMapping(typeof (ExportSystemContent), control.Ribbon_ExportSystemContent);
            yield return new PelvazoOptionItemMapping(typeof (EvaluateEvents), control.Ribbon_EvaluateEvents);
            yield return new PelvazoOptionItemMapping(typeof (PurgeDeleted), control.Ribbon_PurgeDeleted);
            yield return new PelvazoOptionItemMapping(typeof (ResetDefaultRoles), control.Ribbon_ResetDefaultRoles);
            yield return new PelvazoOptionItemMapping(typeof (Settings), control.Ribbon_ShowSettings);
        }

        #endregion

        #region controllerActions

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // Yields an empty sequence, so this provider registers no controller actions.
            yield break;
        }

        #endregion

        #region items

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            MainOptions mainOptions = MainOptions;
            // Union drops duplicate items and keeps the first occurrence in order, so quick launch
            // items come before debug items.
            return Enumerable.Empty<PelvazoOptionItemBase>()
                .Union(mainOptions.RibbonTabQuickLaunch())
                .Union(mainOptions.RibbonTabDebug());
        }

        private static MainOptions MainOptions
        {
            get
            {
                MainOptions options = null;
                // The getter returns whatever the callback assigned, and it returns null if the
                // callback has not run by then. Each access constructs a fresh instance.
                FakeInjection.Construct.With<MainOptions>(mainQuickLaunchItems => { options = mainQuickLaunchItems; });
                return options;
            }
        }

        #endregion
    }
}
