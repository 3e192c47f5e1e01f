/*
 * Builds a sequence of background task resource models from no input.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface IActionResourceModelBuilder 
    {
        IEnumerable<BackgroundTaskResourceModel> Build();
    }
}
