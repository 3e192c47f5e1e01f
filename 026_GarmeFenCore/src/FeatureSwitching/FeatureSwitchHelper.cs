/*
 * Uses reflection to list the values of a type's public static fields as FeatureSwitch objects.
 * The cast is deferred, so a static field of another type throws only during enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.FeatureSwitching {
    public static class FeatureSwitchHelper {
        public static IEnumerable<FeatureSwitch> StaticFeatureSwitches(this IReflect type) {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => (FeatureSwitch) field.GetValue(null));
        }
    }
}
