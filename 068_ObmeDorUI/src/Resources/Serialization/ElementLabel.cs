namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Names the upgraders read and write: the JSON type tag and the resource-properties XML elements.
    /// </summary>
    public static class ElementLabel
    {
        public static class Base
        {
            /// <summary>The Json.NET type tag.</summary>
            public const string Tag = "$type";
        }

        public static class Properties
        {
            public const string ModelId = "ModelId";
        }
    }
}
