/*
 * Builds a troubleshooting view model from an exception.
 */
using System;

namespace GarmeFen.Portal.Models
{
    public interface ITroubleshootViewModelBuilder
    {
        TroubleshootViewModel Build(Exception exception);
    }
}
