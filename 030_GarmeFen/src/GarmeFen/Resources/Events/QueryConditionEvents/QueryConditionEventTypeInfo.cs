/*
 * Supplies type metadata for query condition events: schema 2.0 is current, schemas from 1.0 can
 * be upgraded, and the type has a localized name.
 */
using System;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;

using GarmeFen.Resources.Events;

namespace GarmeFen.Resources.Events.QueryConditionEvents
    {
    public class QueryConditionEventTypeInfo : EventTypeInfo
        {
        public override Version CurrentSchemaVersion => new(2, 0);
        public override Version MinimumUpgradableSchemaVersion => new(1, 0);
        public override string LocalizedName => ResourceText.TypeName_QueryConditionEvent;
		}
    }
