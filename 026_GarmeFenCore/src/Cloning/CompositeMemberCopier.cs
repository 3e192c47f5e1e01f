/*
 * Joins several member copiers into one, running each in the given order on the same source and
 * destination pair.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Cloning
{
    public class CompositeMemberCopier : IMemberCopier
    {
        private readonly List<IMemberCopier> _propertyCopiers;

        public CompositeMemberCopier(IEnumerable<IMemberCopier> propertyCopiers)
        {
            // ToList copies the sequence once, so later changes to the caller's enumerable leave
            // this list unchanged.
            _propertyCopiers = propertyCopiers.ToList();
        }

        public void Copy(object source, object destination)
        {
            foreach (var propertyCopier in _propertyCopiers)
            {
                propertyCopier.Copy(source, destination);
            }
        }
    }
}
