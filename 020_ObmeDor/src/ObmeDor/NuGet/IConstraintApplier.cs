/*
 * Contract for narrowing packages by a constraint, either as a composable query or by filtering an
 * already materialized sequence.
 */
using System.Collections.Generic;
using System.Linq;
using NuGet;
using ObmeDor.NuGet.Search;

namespace ObmeDor.NuGet
{
	public interface IConstraintApplier
	{
		IQueryable<IPackage> ApplyConstraintToQuery(Search.IPackageConstraint constraint, IQueryable<IPackage> query);

		IEnumerable<IPackage> FilterWithConstraint(Search.IPackageConstraint constraint, IEnumerable<IPackage> packages);
	}
}
