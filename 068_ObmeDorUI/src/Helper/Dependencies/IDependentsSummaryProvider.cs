/*
 * Declares turning a dependent objects bundle into a sequence of summary strings.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Helper.Dependencies;

public interface IDependentsSummaryProvider{
    IEnumerable<string> SummarizeDependents(IDependentObjectsForDeletion dependentObjects);
}
