/*
 * Creates process script summary view models, either all of them or one picked by its resource id.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.UI.Models.ProcessScript
{
    public interface IProcessScriptSummaryViewModelFactory
    {
        IEnumerable<ProcessScriptSummaryViewModel> CreateAllProcessScriptSummaryViewModels();

        ProcessScriptSummaryViewModel CreateProcessScriptSummaryViewModel(Guid processScriptResourceId);
    }
}
