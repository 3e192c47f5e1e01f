/*
 * Maps font point sizes to pixel heights. A size with no exact key falls back to the height of the
 * largest mapped size.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.CellSets;

public class FontHeightMap
{
    public FontHeightMap(IDictionary<decimal, int> heightMap)
    {
        this.heightMap = heightMap;
    }

    public int GetFontPixelHeightOrDefault(decimal points)
    {
        if (!heightMap.ContainsKey(points))
        {
            return heightMap[LargestAvailableFontSize];
        }
        return heightMap[points];
    }

    private decimal LargestAvailableFontSize
    {
        get
        {
            // An empty map makes Max throw here.
            return heightMap.Keys.Max();
        }
    }

    private IDictionary<decimal, int> heightMap;
}
