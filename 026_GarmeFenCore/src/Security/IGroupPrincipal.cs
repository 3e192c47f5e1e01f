/*
 * A principal that is a group and exposes its member principals read-only.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Security;

public interface IGroupPrincipal : IPrincipal
{
	IReadOnlyCollection<IPrincipal> Members { get; }
}
