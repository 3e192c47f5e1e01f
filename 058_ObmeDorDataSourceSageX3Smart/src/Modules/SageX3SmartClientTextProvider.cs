/*
 * Registers one shared client text provider whose only text collection reads strings from the
 * SageX3Smart resource manager.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.SageX3.Smart.Modules
{
	[SingleInstance(As = [typeof(IClientTextProvider)])]
	public class SageX3SmartClientTextProvider : IClientTextProvider
	{
		public IEnumerable<ITextCollectionProvider> TextCollectionProviders
		{
			get
			{
				// Each enumeration of the property creates a new provider over the same resource
				// manager.
				yield return new ResourceManagerTextCollectionProvider(SageX3SmartText.ResourceManager);
			}
		}
	}
}
