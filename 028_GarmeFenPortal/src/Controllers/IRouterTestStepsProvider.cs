/*
 * Exposes the sequence of router test steps to run.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controllers;

public interface IRouterTestStepsProvider
{
	IEnumerable<IRouterTestStep> Steps { get; }
}
