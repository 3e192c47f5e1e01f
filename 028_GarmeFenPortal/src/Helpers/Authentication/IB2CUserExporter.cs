/*
 * Export returns a read-only list of B2CUser records.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IB2CUserExporter
{
    IReadOnlyList<B2CUser> Export();
}
