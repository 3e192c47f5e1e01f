/*
 * Adds a Contains test to SerializationInfo so callers can check for an entry before reading it.
 */
using System.Runtime.Serialization;

namespace GarmeFen.Portal.Helpers
{
    public static class SerializationInfoHelper
    {
        /// <summary>
        /// It scans every entry with case-sensitive name equality, returning false when the info is
        /// empty.
        /// </summary>
        public static bool Contains(this SerializationInfo serializationInfo, string name)
        {
            SerializationInfoEnumerator enumerator = serializationInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Name == name)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
