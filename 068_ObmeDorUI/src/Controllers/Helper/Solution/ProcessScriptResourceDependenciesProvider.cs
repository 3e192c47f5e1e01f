/*
 * Reports the ids of every resource pointer found in a process script's Data, creating a new
 * ProcessScriptReferenceProvider on each read of Dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ProcessScriptResourceDependenciesProvider(ProcessScriptResource processScriptResource) : IResourceDependenciesProvider
{
    public IEnumerable<Guid> Dependencies => new ProcessScriptReferenceProvider().GetResourcePointers(processScriptResource.Data).Select(p => p.Id);
}
