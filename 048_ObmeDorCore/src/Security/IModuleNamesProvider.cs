/*
 * Returns the module names as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModuleNamesProvider
	{
		IReadOnlyList<ModuleName> ModuleNames();
	}
}
