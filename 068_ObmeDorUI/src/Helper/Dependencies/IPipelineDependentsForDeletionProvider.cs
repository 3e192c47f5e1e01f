/*
 * Declares collection of objects depending on pipelines, returning the same bundle type as the
 * data source variant.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper.Dependencies;

public interface IPipelineDependentsForDeletionProvider {
    IDependentObjectsForDeletion GetDependentsForDeletion(IEnumerable<DomainObjectId> pipelineIds);
}
