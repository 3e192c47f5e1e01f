/*
 * Merges any number of detail objects into one JSON string for logging. Each detail becomes a
 * JObject, and the objects are folded left to right, so a later object's property replaces an
 * earlier one with the same name. Example: {A=1,B=2} then {B=3} gives {"A":1,"B":3}.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Logging
{
    [SingleInstance(As = new[] { typeof(ILogDetailsStringBuilder) })]
    public class LogDetailsStringBuilder : ILogDetailsStringBuilder
    {
        public string Build(params object[] details)
        {
            // A null array, or one with nothing left after NotNull, yields null rather than an
            // empty JSON object.
            if (details == null || !details.NotNull().Any())
                return null;
            return Json(Merge(details.NotNull()));
        }

        private static string Json(object details)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(details);
        }

        private static JObject Merge(IEnumerable<object> details)
        {
            return details.Select(JObject.FromObject).Aggregate(Merge);
        }

        private static JObject Merge(JObject left, JObject right)
        {
            foreach (var property in right.Children<JProperty>())
            {
                if (left.SelectToken(property.Name) != null)
                {
                    left.Remove(property.Name);
                }
                left.Add(property);
            }
            return left;
        }
    }
}
