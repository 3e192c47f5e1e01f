/*
 * Enforces a maximum name length: names up to the limit pass, and longer names are truncated to
 * it.
 */
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class NameLengthChecker : INameChecker
    {
        private int _maxLength;

        public NameLengthChecker(int maxLength)
        {
            _maxLength = maxLength;
        }

        public bool IsNameValid(string name)
        {
            // A null name throws here.
            return name.Length <= _maxLength;
        }

        public string GetValidName(string name)
        {
            return name.Truncate(_maxLength);
        }
    }
}
