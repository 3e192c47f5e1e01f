/*
 * Supplies ribbon options for ASExtensionView: one Assembly tab, which holds an Upload button when
 * the browser supports uploads. It defines no postback or controller actions. It maps the
 * control's "uploadClick" client event to the Upload item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ASExtensions
{
	[Serializable]
	public class ASExtensionViewOptionProvider : ControlOptionProvider<ASExtensionView>
	{
		public ASExtensionViewOptionProvider()
		{
		}

		/// <summary>
		/// This serialization constructor passes the stored state to the base, so instances can be
		/// rebuilt from SerializationInfo.
		/// </summary>
		protected ASExtensionViewOptionProvider(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ASExtensionView control)
		{
			yield break;
		}

		protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
		{
			yield break;
		}

		public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
		{
			return base.GetClientEventMappings(control).Append(new ClientEventMapping(control, @"uploadClick", typeof(Upload)));
		}

		protected override IEnumerable<PelvazoOptionItemBase> GetItems()
		{
			// Union with an empty sequence yields just the tab from RibbonTabAssembly.
			return Enumerable.Empty<PelvazoOptionItemBase>()
				.Union(RibbonTabAssembly());
		}

		private IEnumerable<PelvazoOptionItemBase> RibbonTabAssembly()
		{
			var categories = new RibbonItem(EventHandlerLocation.None)
			{
				Name = typeof(GarmeFen.Portal.OptionItemTypes.Tabs.Assembly),
				Text = ASExtensionText.Label_Category_Assembly,
				ToolTip = ASExtensionText.ToolTip_Category_Assembly,
				SortOrder = 10,
				Accelerator = @"a"
			};

			// Browsers without upload support get the Assembly tab with no items.
			if (UserAgent.Current.Supports(BrowserFeatures.Upload))
			{
				var upload = new RibbonItem(EventHandlerLocation.Client)
				{
					Name = typeof(Upload),
					Text = ASExtensionText.Label_Upload,
					ToolTip = ASExtensionText.ToolTip_Upload,
					Group = ASExtensionText.Label_Category_Assembly,
					ImageContentPath = WebCoreContent.Images_Upload_svg
				};
				categories.Items.Add(upload);
			}

			yield return categories;
		}
	}
}
