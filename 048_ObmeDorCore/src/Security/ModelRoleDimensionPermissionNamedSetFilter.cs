/*
 * Holds a role's dimension filter that names a named set by its reference and folder path; every
 * value is set once in the constructor and only read afterward.
 */
using System;

namespace ObmeDor.Core.Security
{
	/// <summary>
	/// A role's dimension filter that lets through the members of a named set resource.
	/// </summary>
	public class ModelRoleDimensionPermissionNamedSetFilter : IModelRoleDimensionPermissionFilter
	{
		/// <summary>
		/// Arguments go by position: friendlyName comes before the folder path and reference here,
		/// not last as in the cube member filter.
		/// </summary>
		public ModelRoleDimensionPermissionNamedSetFilter(Guid id, string dimensionName, string hierarchyName, string friendlyName, string namedSetFolderPath, INamedSetReference namedSetReference)
		{
			Id = id;
			DimensionName = dimensionName;
			HierarchyName = hierarchyName;
			FriendlyName = friendlyName;
			NamedSetFolderPath = namedSetFolderPath;
			NamedSetReference = namedSetReference;
		}

		public Guid Id { get; }
		public string DimensionName { get; }
		public string HierarchyName { get; }
		public string FriendlyName { get; }
		public string NamedSetFolderPath { get; }
		public INamedSetReference NamedSetReference { get; }
	}
}
