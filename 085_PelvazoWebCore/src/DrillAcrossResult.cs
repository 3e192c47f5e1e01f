/*
 * Holds the id, name, resource type and view-state key of a drill-across result as public fields.
 */
using System;

namespace Pelvazo.Web.Core
{
    public class DrillAcrossResult
    {
        public Guid Id;
        public string Name;
        public string ResourceType;
        public string ViewStateKey;
    }
}
