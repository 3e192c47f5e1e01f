/*
 * A transform tagged with the version range it moves between.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public interface IJObjectUpgrader : IJObjectUpgradeTransform
    {
        Version FromVersion { get; }
        Version ToVersion { get; }
    }
}
