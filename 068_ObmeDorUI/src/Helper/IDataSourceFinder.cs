/*
 * Declares lookup of a data source's reference state by its domain object id.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper;

public interface IDataSourceFinder{
    IDataSourceReferenceState FindDataSourceById(DomainObjectId id);
}
