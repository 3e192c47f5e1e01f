/*
 * Treats empty names as invalid and supplies a single underscore as the replacement name.
 */
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class NonEmptyNameChecker : NameChecker
    {
        public override bool IsNameValid(string name)
        {
            return name.IsNotEmpty();
        }

        protected override string MakeNameValid(string name)
        {
            return "_";
        }
    }
}
