/*
 * Identifies a member by a set of column-name-to-value pairs and gives it value equality, so keys
 * built separately from the same pairs compare and hash alike. The pairs are copied into a
 * dictionary once, in the constructor, and Equals, the == operator and GetHashCode all read that
 * one dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing;

public class MemberKey
{
    private readonly IReadOnlyDictionary<DatabaseName, string> _keyValues;
    
    public MemberKey(IEnumerable<KeyValuePair<DatabaseName, string>> keyValues)
    {
        if (keyValues == null)
        {
            throw new ArgumentNullException(nameof(keyValues));
        }
        
        // A key needs at least one pair, so both null and empty input fail before anything is
        // copied.
        if(keyValues.None())
        {
            throw new ArgumentException("keyValues must not be empty");
        }
        
        // ToDictionary throws if two pairs share a column name, so a key never holds the same
        // column twice.
        _keyValues = keyValues.ToDictionary(
            k => k.Key, 
            k => k.Value); 
    }
    
    public IReadOnlyDictionary<DatabaseName, string> KeyValues => _keyValues;
    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(this, obj))
            return true;
        if (obj == null)
            return false;
        // Only the exact same runtime type can be equal, so a subclass instance never equals a
        // plain MemberKey.
        if (GetType() != obj.GetType())
            return false;

        return InnerEquals((MemberKey)obj);
    }
    
    public static bool operator ==(MemberKey a, MemberKey b)
    {
        if (ReferenceEquals(a, b))
            return true;
        if (a is null || b is null)
            return false;
        if (a.GetType() != b.GetType())
            return false;

        return a.InnerEquals(b);
    }

    public static bool operator !=(MemberKey a, MemberKey b) => !(a == b);

    private bool InnerEquals(MemberKey other)
    {
        // Needs the same column set and then the same value in each column, compared ordinally
        // with ==, so {Id:"7"} equals {Id:"7"} but not {Id:"07"}.
        return CollectionEqualityHelper.AreEqual(KeyValues.Keys, other.KeyValues.Keys, false) && KeyValues.All(k => other.KeyValues[k.Key] == k.Value);
    }

    public override int GetHashCode()
    {
        // Row strings are sorted so that equal keys built in different column order hash alike.
        return string.Join(", ", KeyValues.Select(GetRowHashString).OrderBy(s => s, StringComparer.Ordinal)).GetHashCodeSafe();
    }

    /// <summary>
    /// Turns a pair into "name:value", so Id with "7" gives "Id:7", and rows Id:7 and Code:A hash
    /// as "Code:A, Id:7".
    /// </summary>
    private static string GetRowHashString(KeyValuePair<DatabaseName,string> k)
    {
        return (string)(TypedString)k.Key + ":" + k.Value;
    }
}
