/*
 * Produces a resource name that does not clash with the names of its siblings. Siblings are the
 * children of the resource's parent, minus the resource itself, so keeping its current name is not
 * a clash. Callers may add further names to avoid. The unique name generator then adjusts the
 * default name against the combined set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.UI.Helper
{
	[SingleInstance(As = [typeof(IUniqueResourceNameGenerator)])]
	public class UniqueResourceNameGenerator : IUniqueResourceNameGenerator
	{
		private readonly IChildResourcePropertiesProvider
			_childResourcePropertiesProvider;
		private readonly IUniqueNameGenerator _uniqueNameGenerator;

		public UniqueResourceNameGenerator(
			IChildResourcePropertiesProvider childResourcePropertiesProvider,
			IUniqueNameGenerator uniqueNameGenerator)
		{
			_childResourcePropertiesProvider = childResourcePropertiesProvider;
			_uniqueNameGenerator = uniqueNameGenerator;
		}

		#region IUniqueResourceNameGenerator Members

		public string GenerateUniqueName(Resource resource, string defaultName)
		{
			// Passes an empty extra list, so only sibling names are checked.
			return GenerateUniqueName(resource, defaultName, Array.Empty<string>());
		}

		public string GenerateUniqueName(
			Resource resource,
			string defaultName,
			IEnumerable<string> otherNameCollisionCandidates)
		{
			// Only each sibling's default-culture name is compared.
			IEnumerable<string> nameCollisionCandidates =
				SiblingResources(resource)
					.Where(rp => rp.Id != resource.Id)
					.Select(rp => rp.Name.DefaultCultureValue);

			return _uniqueNameGenerator.MakeUniqueWithSpaces(
				defaultName,
				nameCollisionCandidates.Concat(otherNameCollisionCandidates));
		}

		#endregion IUniqueResourceNameGenerator Members

		#region Private Helpers

		private IEnumerable<ResourceProperties> SiblingResources(
			Resource resource)
		{
			return _childResourcePropertiesProvider.GetChildResourceProperties(
				resource.ParentId);
		}

		#endregion Private Helpers
	}
}
