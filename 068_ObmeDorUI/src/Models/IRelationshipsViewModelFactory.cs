/*
 * Creates relationship summary view models, taking no arguments.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Models
{
    public interface IRelationshipsViewModelFactory
    {
        IEnumerable<IRelationshipSummaryViewModel> CreateRelationshipViewModels();
    }
}
