using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
	/// <remarks>
	/// We don't localize the names of sub resources, because they never appear as select-able nodes
	/// in the Vim, so their names never appear in the UI.
	/// </remarks>
	public abstract class ModellerSubResourceTypeInfo : ResourceTypeInfo
	{
		/// <summary>
		/// Sub resources only exist inside a container, never on their own.
		/// </summary>
		public override bool CanBeTopLevelResource
		{
			get { return false; }
		}

		/// <summary>
		/// Containers come from the shared model types list, so all sub kinds accept the same
		/// parents.
		/// </summary>
		public override IEnumerable<Type> AllowedContainerTypes => ModelTypesProvider.ContainerTypes;
	}
}
