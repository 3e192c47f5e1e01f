/*
 * Restricts packages to the listed ids, which are passed as params. An empty list is rejected in
 * the constructor, so a built instance holds at least one id.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Text;

namespace ObmeDor.NuGet.Search
{
	public class PackageIdConstraint : IPackageConstraint
	{
		public PackageIdConstraint(params string[] packageIds)
		{
			if (packageIds.Length == 0)
				throw new ArgumentException("Value cannot be an empty collection.", nameof(packageIds));

			PackageIds = packageIds;
		}

		public IReadOnlyList<string> PackageIds { get; }

		public override string ToString() => "PackageId(" + PackageIds.Join(",") + ")";
	}
}
