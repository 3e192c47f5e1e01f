using Pelvazo.Primitives;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Is a deployed solution read-only for its users? (Written from its callers: built from the
    /// read-only flag, read through Value.)
    /// </summary>
    public class RestrictAccessLevels : TypedBool
    {
        public RestrictAccessLevels(bool value) : base(value)
        {
        }
    }
}
