/*
 * Renames or removes a tag in one resource's tag list, in memory only. Each method returns whether
 * the tag was present and the list was replaced.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
	[SingleInstance]
	public class NonSavingResourceTagManager
	{
		public bool RenameTag(Resource resource, string oldName, string newName)
		{
			if(resource.Properties.TagList.Contains(oldName))
			{
				// Distinct merges duplicates, so renaming a to b on [a, b] leaves [b].
				resource.Properties.TagList = resource.Properties.TagList
						.Select(t => t == oldName ? newName : t)
						.Distinct();

				return true;
			}

			return false;
		}

		public bool DeleteTag(Resource resource, string tagName)
		{
			if(resource.Properties.TagList.Contains(tagName))
			{
				// Except also drops repeated tags among those that remain.
				resource.Properties.TagList = resource.Properties.TagList
						.Except(tagName.ToEnumerable());

				return true;
			}

			return false;
		}
	}
}
