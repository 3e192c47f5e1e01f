/*
 * Takes the ids of data sources slated for deletion and parents additional data sources to the
 * model.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Commands {
    public interface IAdditionalDataSourceParenter {
        void ParentAdditionalDataSourcesToModel(IEnumerable<DomainObjectId> dataSourceIdsForDeletion);
    }
}
