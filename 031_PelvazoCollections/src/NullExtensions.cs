namespace Pelvazo.Collections
{
    /// <summary>
    /// Null tests written as calls (030's partial tuple trees, KPIs and scorecards: <c>node.IsNotNull()</c>).
    /// </summary>
    public static class NullExtensions
    {
        public static bool IsNull<T>(this T value) => value == null;

        public static bool IsNotNull<T>(this T value) => value != null;
    }
}
