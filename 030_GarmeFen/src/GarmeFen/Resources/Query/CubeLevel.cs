/*
 * Holds a sub-cube set list and a where set list; the second constructor copies given sets into
 * the sub-cube and leaves where empty.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

#nullable disable
namespace GarmeFen.Resources.Query
{
  public class CubeLevel
  {
    public SetList SubCube { get; } = new SetList();

    public SetList Where { get; } = new SetList();

    public CubeLevel()
    {
    }

    public CubeLevel(SetList subCubeSets)
      : this()
    {
      ((List<ISet>) this.SubCube.Sets).AddRange((IEnumerable<ISet>) subCubeSets.Sets);
    }
  }
}
