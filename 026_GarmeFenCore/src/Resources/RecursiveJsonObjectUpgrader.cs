using System;
using System.Collections.Generic;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Applies a transform to every object of a JSON tree (the root, and objects nested in properties and arrays at any
    /// depth) whose serialized type name ("$type", the assembly-qualified class name) the transform accepts. An object is
    /// transformed before the objects inside it are visited.
    /// </summary>
    public class RecursiveJsonObjectUpgrader
    {
        private const string TypeProperty = "$type";

        private readonly IJObjectUpgradeTransform _transform;

        public RecursiveJsonObjectUpgrader(IJObjectUpgradeTransform transform)
        {
            _transform = transform ?? throw new ArgumentNullException(nameof(transform));
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger) => Visit(json, o => _transform.Upgrade(o, logger));

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => Visit(json, o => _transform.Downgrade(o, logger));

        private void Visit(object value, Action<JsonObject> apply)
        {
            switch (value)
            {
                case JsonObject jsonObject:
                    if (jsonObject[TypeProperty] is string typeName && _transform.CanUpgrade(typeName))
                    {
                        apply(jsonObject);
                    }
                    foreach (var child in new List<object>(jsonObject.Values))
                    {
                        Visit(child, apply);
                    }
                    break;
                case JsonArray array:
                    foreach (var item in new List<object>(array))
                    {
                        Visit(item, apply);
                    }
                    break;
            }
        }
    }
}
