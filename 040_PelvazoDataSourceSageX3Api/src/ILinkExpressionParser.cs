/*
 * Turns link expression text into components, checked against the foreign key table's field names.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ILinkExpressionParser
    {
        IEnumerable<ILinkExpressionComponent> Parse(string linkExpressionText, IEnumerable<DomainColumnName> foreignKeyTableFields);
    }
}
