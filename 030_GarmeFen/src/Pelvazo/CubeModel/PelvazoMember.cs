/*
 * Holds a cube member: its unique name, level number, child count, source and a string property
 * bag, where type, hierarchy and parent are read from and written to the bag. PopulateProperties
 * copies provider properties into the bag and also fills ChildCount and Caption from them. Copy
 * and Clone build a new member through the same path. Equality and hashing go by unique name
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Cryptography;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace Pelvazo.CubeModel
{
    [Serializable]
    public class PelvazoMember : PelvazoUniqueNameCubeObject<IPelvazoMember>, IPelvazoMember
    {
        /// <summary>
        /// Only returned through IsLeaf when the child count is known.
        /// </summary>
        private bool? _isLeaf;

        [NonSerialized]
        private MemberHash _hash;

        /// <summary>
        /// For serialization
        /// </summary>
        [ForXmlSerializationOnly]
        public PelvazoMember()
        {

        }
        

        public int LNum
        {
            get; set;
        }

        /// <summary>
        /// Represents number of children that a member has. -1 means we don't know, 
        /// 1000 means too many to enumerate
        /// </summary>
        private int _childCount = -1;

        /// <summary>
        /// Analysis Services formula members always report 0, whatever value was stored.
        /// </summary>
        public int ChildCount
        {
            get { return ObjectSource == ObjectSource.AnalysisServices && Type == PelvazoMemberType.Formula ? 0 : _childCount; }
            set { _childCount = value; }
        }

        /// <summary>
        /// Unknown (-1) or too-many (1000) child counts make the leaf flag null, even if a value
        /// was set.
        /// </summary>
        public bool? IsLeaf
        {
            get
            {
                return _childCount == -1 || _childCount == 1000 ? null : _isLeaf;
            }
            set { _isLeaf = value; }
        }

        private ObjectSource _objectSource;
        public ObjectSource ObjectSource
        {
            get { return _objectSource; }
            set { _objectSource = value; }
        }

        [XmlIgnore]
        public DateTime? DateValue { get; set; }

        #region IPelvazoMember members
        IDictionary<string, string> IPelvazoMember.Properties
        {
            get { return Properties; }
        }

        public bool IsCalculated
        {
            get {
                return Type == PelvazoMemberType.Formula;
            }
        }

        /// <summary>
        /// The MEMBER_TYPE text must name a PelvazoMemberType value, because Enum.Parse throws on
        /// anything else. When the key is absent the member is Regular.
        /// </summary>
        public PelvazoMemberType Type
        {
            get
            {
                return Properties.ContainsKey(MemberPropertiesEnum.MEMBER_TYPE.ToString()) ?
                    (PelvazoMemberType) Enum.Parse(typeof (PelvazoMemberType), Properties[MemberPropertiesEnum.MEMBER_TYPE.ToString()]) :
                    PelvazoMemberType.Regular;
            }
        }

        /// <summary>
        /// True only when the child count is known, the member type is present, the hierarchy is
        /// non-empty, and there is either a parent or the member sits on level 0.
        /// </summary>
        public bool IsFullyPopulated
        {
            get
            {
                return ChildCount >= 0 &&
                       Properties.ContainsKey(MemberPropertiesEnum.MEMBER_TYPE.ToString()) &&
                       Hierarchy.IsNotEmpty() &&
                       (ParentUniqueName.IsNotEmpty() || LNum == 0);
            }
        }

        public SerializableDictionary<string, string> Properties { get; set; } = new SerializableDictionary<string, string>();

        [XmlIgnore]
        public string Hierarchy
        {
            // The indexer throws if the key was never set, so reading Hierarchy
            // before assignment fails.
            get { return Properties[MemberPropertiesEnum.HIERARCHY_UNIQUE_NAME.ToString()]; }
            set { Properties[MemberPropertiesEnum.HIERARCHY_UNIQUE_NAME.ToString()] = value; }
        }


        public string ParentUniqueName
        {
            get
            {
                string parent;
                return Properties.TryGetValue(MemberPropertiesEnum.PARENT_UNIQUE_NAME.ToString(), out parent) ? parent : null;
            }
            set { Properties[MemberPropertiesEnum.PARENT_UNIQUE_NAME.ToString()] = value; }
        }

        /// <summary>
        /// A name that ends in ".&amp;" gets "[]" appended, so it ends with an empty key. The
        /// source is Pelvazo when the name contains the Pelvazo token and Analysis Services
        /// otherwise.
        /// </summary>
        public PelvazoMember(string asUniqueName, string description, int lnum) : this()
        {
            UniqueName = asUniqueName.EndsWith(".&", StringComparison.CurrentCulture)
                ? asUniqueName + "[]"
                : asUniqueName;
            Description = description;
            LNum = lnum;
            ObjectSource = asUniqueName.Contains(QueryConstants.PelvazoToken) ? ObjectSource.Pelvazo : ObjectSource.AnalysisServices;
        }

        public PelvazoMember(string uniqueName, string hierarchy) : this()
        {
            UniqueName = uniqueName;
            Hierarchy = hierarchy;
        }

        /// <summary>
        /// Populates the properties we get from the member
        /// </summary>
        /// <param name="properties"></param>
        public void PopulateProperties(IEnumerable<KeyValuePair<string, string>> properties)
        {
            foreach (var kv in properties.Where(kv=> kv.Value != null))
            {
                switch (kv.Key)
                {
                    case "CHILDREN_CARDINALITY":
                        // A child count that is already known is kept, so only the first
                        // cardinality seen sets it. Formula members from Analysis Services report
                        // 0 here, so they never take one.
                        if (ChildCount >= 0) break;
                        ChildCount = Convert.ToInt32(kv.Value, CultureInfo.InvariantCulture);
                        break;
                    case "Caption":
                        Caption = kv.Value;
                        break;
                }

                Properties[kv.Key] = kv.Value;
            }

        }

        public override bool Equals(object obj)
        {
            var other = obj as PelvazoMember;
            // Only exact PelvazoMember instances compare equal, never subclasses, and equality is
            // by unique name alone.
            return other != null && ( other.GetType() == typeof(PelvazoMember))  && other.UniqueName == UniqueName;
        }

        /// <summary>
        /// Goes through the unique-name hash, so members that are equal by unique name hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Hash.GetHashCode();
        }

        public virtual MemberHash Hash
        {
            get {
                return _hash ?? (_hash = new MemberHash(new Hash64(FarmHash.Hash64(UniqueName))));
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, LNum {2}", GetType().Name, UniqueName, LNum);
        }
        #endregion

        public virtual IPelvazoMember Clone()
        {
            return Copy(UniqueName);
        }

        /// <summary>
        /// The new constructor works out ObjectSource from the new name, but CopyPropertiesOnto
        /// then overwrites it with this member's source.
        /// </summary>
        public IPelvazoMember Copy(string newUniqueName)
        {
            var clone = new PelvazoMember(newUniqueName, Description, LNum);
            CopyPropertiesOnto(clone);
            return clone;
        }

        protected void CopyPropertiesOnto(PelvazoMember clone)
        {
            // The leaf flag is read through the IsLeaf getter, so an unknown child count passes on
            // null. The clone gets a child count only if the copied properties contain
            // CHILDREN_CARDINALITY.
            clone.IsLeaf = IsLeaf;
            clone.ObjectSource = ObjectSource;
            clone.PopulateProperties(Properties);
            // Caption and description are passed on as clones of this member's localizable
            // strings, not as the same instances.
            clone.LocalizableCaption = (LocalizableCubeString)LocalizableCaption.Clone();
            clone.LocalizableDescription = (LocalizableCubeString)LocalizableDescription.Clone();
        }
    }
}
