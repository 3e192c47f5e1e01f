/*
 * Stores members and fetches them back by unique name.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Olap
{
    public interface IPelvazoMemberCache
    {
        void AddMember(IPelvazoMember member);
        IPelvazoMember GetMember(string memberUniqueName);
    }
}
