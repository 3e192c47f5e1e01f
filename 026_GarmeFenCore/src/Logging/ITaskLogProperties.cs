/*
 * Exposes a read-only list of tagged property names.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Logging;

public interface ITaskLogProperties
{
    IReadOnlyList<string> TaggedProperties { get; }
}
