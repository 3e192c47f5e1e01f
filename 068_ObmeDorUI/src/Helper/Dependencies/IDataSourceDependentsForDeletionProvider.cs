/*
 * Declares collection of the objects that depend on a list of data source ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper.Dependencies;

public interface IDataSourceDependentsForDeletionProvider{
    IDependentObjectsForDeletion GetDependentsForDeletion(IReadOnlyList<DomainObjectId> dataSourceIds);
}
