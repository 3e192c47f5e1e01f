/*
 * Fills a null ref field with new T() and returns it. Values that aren't null pass through
 * unchanged.
 */
namespace Pelvazo.Utilities
{
    public static class LazyUtils
    {
        public static T LazyInit<T>(ref T value) where T : new()
        {
            if (value == null)
            {
                value = new T();
            }

            return value;
        }
    }
}
