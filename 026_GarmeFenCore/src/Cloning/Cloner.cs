/*
 * Adds a CloneLikeXml extension that sends every object through one shared XmlLikeCloner, and with
 * it one shared cache.
 */
namespace GarmeFen.Core.Cloning
{
    public static class Cloner
    {
        private static readonly ICloner Current = new XmlLikeCloner();

        public static T CloneLikeXml<T>(this T source)
        {
            return (T)Current.Clone(source);
        }
    }
}
