using Pelvazo.Primitives;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Should a solution be upgraded even when the installed one is as new and deployed alike?
    /// (Written from its callers: built from a bool, read as a bool.)
    /// </summary>
    public class ForceUpgrade : TypedBool
    {
        public ForceUpgrade(bool value) : base(value)
        {
        }
    }
}
