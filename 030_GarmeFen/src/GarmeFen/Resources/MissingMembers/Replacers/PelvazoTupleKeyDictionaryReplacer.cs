using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    /// <summary>
    /// Base for remapping the members inside tuple keys of a dictionary. A key matches when any of
    /// its members equals the element, and the key is rebuilt with that member swapped. The
    /// subclasses decide the concrete key type.
    /// </summary>
    public abstract class PelvazoTupleKeyDictionaryReplacerBase<TTuple, TValue> : DictionaryKeyRemapper<TTuple, TValue, IPelvazoMember>
        where TTuple : IPelvazoTuple
    {
        protected PelvazoTupleKeyDictionaryReplacerBase(IDictionary<TTuple, TValue> dictionary,
            Func<TValue, TValue, TValue> mergeValues)
            : base(dictionary, mergeValues)
        {
        }

        /// <summary>
        /// Turns the rebuilt PelvazoTuple into the dictionary's key type, so each key stays of type
        /// TTuple after a member is replaced.
        /// </summary>
        protected abstract TTuple ConvertTuple(PelvazoTuple newTuple);

        protected override bool KeyMatchesElement(TTuple key, IPelvazoMember element)
        {
            // A tuple matches if it holds the element anywhere, not only in one position.
            return key.Members.Contains(element);
        }

        protected override TTuple UpdateKey(TTuple key, IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            // Every occurrence of the old member in the key is swapped. If two keys become equal
            // after this, their values are combined by the mergeValues delegate given to the
            // constructor.
            return ConvertTuple(key.CreateTupleWithReplacedMembers(oldElement, newElement));
        }
    }

    /// <summary>
    /// Works on dictionaries keyed by the tuple interface. A rebuilt PelvazoTuple is returned as it
    /// is.
    /// </summary>
    internal class PelvazoTupleInterfaceKeyDictionaryReplacer<TValue> : PelvazoTupleKeyDictionaryReplacerBase<IPelvazoTuple, TValue>
    {
        public PelvazoTupleInterfaceKeyDictionaryReplacer(IDictionary<IPelvazoTuple, TValue> dictionary,
            Func<TValue, TValue, TValue> mergeValues)
            : base(dictionary, mergeValues)
        {
        }

        protected override IPelvazoTuple ConvertTuple(PelvazoTuple newTuple)
        {
            return newTuple;
        }
    }

    /// <summary>
    /// Works on dictionaries keyed by the concrete PelvazoTuple. No conversion is needed.
    /// </summary>
    internal class PelvazoTupleKeyDictionaryReplacer<TValue> : PelvazoTupleKeyDictionaryReplacerBase<PelvazoTuple, TValue>
    {
        public PelvazoTupleKeyDictionaryReplacer(IDictionary<PelvazoTuple, TValue> dictionary,
            Func<TValue, TValue, TValue> mergeValues)
            : base(dictionary, mergeValues)
        {
        }

        protected override PelvazoTuple ConvertTuple(PelvazoTuple newTuple)
        {
            return newTuple;
        }
    }
}
