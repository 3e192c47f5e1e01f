/*
 * Creates an Organization from a name, with an optional Guid that callers may pass for its id.
 */
using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Security
{
	public interface IOrganizationFactory
	{
		Organization Create(string name, Guid? organizationId = null);
	}
}
