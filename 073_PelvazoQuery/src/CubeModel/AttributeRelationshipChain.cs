/*
 * A list of strings whose equality goes through AreEqual against another chain, and whose hash is
 * taken from the elements joined by commas.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Query.CubeModel;

public class AttributeRelationshipChain : List<string>
{
    public AttributeRelationshipChain()
    {
    }

    public AttributeRelationshipChain(IEnumerable<string> collection) : base(collection)
    {
    }

    public override bool Equals(object? obj)
    {
        return obj is AttributeRelationshipChain them && this.AreEqual(them);
    }

    public override int GetHashCode()
    {
        // A chain ["a", "b"] hashes as the string "a,b".
        return this.Join(",").GetHashCode();
    }
}
