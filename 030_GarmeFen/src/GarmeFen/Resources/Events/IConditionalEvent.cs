/*
 * A named conditional event with filter providers, a transitional flag, a test evaluation and
 * cloning.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Events
{
    public interface IConditionalEvent
    {
        LocalizableString Name { get; }
        bool IsTransitional { get; }
        List<IFilterProvider> FilterProviders { get; }

        /// <summary>
        /// Returns the pass or fail result and passes explanatory text out through details.
        /// </summary>
        bool TestEvaluate(out string details);
        IConditionalEvent CloneEvent();
    }
}
