using System;
using Pelvazo.Primitives;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// The key a view state is stored and sent to the client under. A new view gets a generated
    /// key; a view nested in another (a dashboard cell, its resource) gets a child key made from
    /// its parent's, so it can be found again from the parent's key and its own suffix.
    /// </summary>
    public class ViewStateKey : TypedString
    {
        public ViewStateKey(string value) : base(value)
        {
        }

        public static ViewStateKey Generate() => new(Guid.NewGuid().ToString("N"));

        public ViewStateKey GenerateChild(string suffix) => new(Value + "_" + suffix);

        public bool IsEmpty() => string.IsNullOrEmpty(Value);

        public bool IsNotEmpty() => !IsEmpty();
    }
}
