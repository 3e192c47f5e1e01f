/*
 * Builds an MDX cell property list from the base properties, then value and formatted_value, then
 * the requested cell properties, in that order. Distinct keeps only the first occurrence of each
 * name, so asking again for a base or standard property adds nothing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Collections;

namespace Pelvazo.Olap.Query
{
    public class PropertyListDomGenerator
    {
        private readonly IEnumerable<string> _baseProperties;

        public PropertyListDomGenerator(IEnumerable<string> baseProperties)
        {
            if (baseProperties == null) throw new ArgumentNullException("baseProperties");
            _baseProperties = baseProperties;
        }

        public CellPropertyList GetMdx(IEnumerable<string> cellProperties)
        {
            var cellPropertyList = new CellPropertyList();
            _baseProperties.Append("value", "formatted_value")
                .Concat(cellProperties).Distinct().ForEach(cellPropertyList.Add);
            return cellPropertyList;
        }
    }
}
