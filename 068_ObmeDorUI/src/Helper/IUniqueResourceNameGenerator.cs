/*
 * Declares unique name generation for a resource from a default name. An overload also takes other
 * candidate names to check for collisions.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Helper;

public interface IUniqueResourceNameGenerator{
    string GenerateUniqueName(Resource resource, string defaultName);

    string GenerateUniqueName(Resource resource, string defaultName, IEnumerable<string> otherNameCollisionCandidates);
}
