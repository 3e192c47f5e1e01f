using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarmeFen.Resources;
using Pelvazo.Collections;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
   /// <summary>
   /// A collection of StyleComponents keyed to their StyleProperty, for easy lookup
   /// </summary>
	internal class StyleComponentCollection : KeyedCollection<StyleProperty, StyleComponent>
	{
		#region Overrides

		/// <summary>
		/// Two components with the same StyleProperty cannot both be added, because KeyedCollection
		/// rejects duplicate keys.
		/// </summary>
		protected override StyleProperty GetKeyForItem(StyleComponent item)
		{
			return item.StyleProperty;
		}
		#endregion
	}

   /// <summary>
   /// Combines a Style Property from the VizPropertyStyle hierarchy with its equivalent
   /// component from the IStyle interface in the Theme hierarchy.
   /// </summary>
   internal class StyleComponent
   {
      public StyleComponent(StyleProperty styleProperty, IEnumerable<string> themeComponentNamespaces, string themeComponentName, string alternateComponentName = null)
      {
         StyleProperty = styleProperty;
				// The chain keeps the order of themeComponentNamespaces, so earlier namespaces
				// take precedence.
				ThemeComponentChain = 
					themeComponentNamespaces.
						Select(ns => 
							{
								// Each namespace is looked up as "namespace.name". If that lookup
								// yields null, the alternate name is tried. Namespaces that find
								// neither are dropped.
								var styleComponent = GarmeFen.Resources.Themes.ThemeComponents.Helper.KeyDictionary.Get(ns + "." + themeComponentName);
								if(styleComponent == null && alternateComponentName != null)
									styleComponent = GarmeFen.Resources.Themes.ThemeComponents.Helper.KeyDictionary.Get(ns + "." + alternateComponentName);
								return styleComponent;
							}).
						NotNull().
						ToList();
      }

		public StyleProperty StyleProperty { get; }

		/// <summary>
		/// Throws when no namespace resolved to a component. The chain must be non-empty before
		/// this property is read.
		/// </summary>
		public Enum ThemeComponent => ThemeComponentChain.First();

	   public IEnumerable<Enum> ThemeComponentChain { get; }
	}
}
