/*
 * Builds the publishable changes view model from a list of unsaved resource ids.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.UI.Models
{
    public interface IPublishableChangesViewModelFactory
    {
        PublishableChangesViewModel PublishableChanges(IReadOnlyList<Guid> unsavedResourceIds);
    }
}
