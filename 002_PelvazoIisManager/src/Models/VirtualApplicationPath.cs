/*
 * Typed string for a virtual application path, where a leading slash separates the path from the
 * name.
 */
using Pelvazo.Primitives;

namespace Pelvazo.IisManager.Models
{
    public class VirtualApplicationPath : TypedString
    {
        public VirtualApplicationPath(string path)
            : base(path)
        {
        }

        /// <summary>
        /// FromName("shop") gives "/shop", and Name gives back "shop" by dropping the first
        /// character.
        /// </summary>
        public static VirtualApplicationPath FromName(string name) => new VirtualApplicationPath("/" + name);

        public string Name => Value.Substring(1);
    }
}
