/*
 * Gives module names their own type, built on a case-insensitive typed-string base.
 */
using Pelvazo.Primitives;


namespace ObmeDor.Core.Security
{
    public class ModuleName : CaseInsensitiveTypedString
    {
        public ModuleName(string value) : base(value)
        {
        }
    }
}
