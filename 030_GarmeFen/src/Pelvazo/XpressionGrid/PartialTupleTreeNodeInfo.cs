/*
 * Holds the payload of one node in a partial tuple tree. This is an optional member in a
 * serializable wrapper, plus layout and rendering state such as leaf counts, formatting, style and
 * address. The node's kind is derived from its data: a spacer is virtual with no member, an
 * ascendant is virtual with a member, a blank has a unique name containing the blank marker, and a
 * placeholder matches one fixed member. Static factories create spacer and blank node infos.
 * Equality and hashing look only at the member and the virtual flag.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace Pelvazo.XpressionGrid
{
    [Serializable]
    public class PartialTupleTreeNodeInfo : ICloneable
    {
        /// <summary>
        /// Any unique name containing this marker counts as blank, whatever else surrounds it.
        /// </summary>
        private static readonly string _blankNodeMarker = "BlankNode" + QueryConstants.PelvazoToken;
        /// <summary>
        /// Built once from a fixed GUID, so the placeholder's unique name is the same for the whole
        /// process and can be matched by string comparison.
        /// </summary>
        private static readonly PelvazoMember _placeholderMember = CreateBlankNodeMember(new Guid("BD2CB775-3DB2-4798-9230-9F9DE72BFF92"));
        public bool IsVirtual { get; set; }
        public bool IsOrdered { get; set; }
        public SerializableUnknownType<IPelvazoMember> SerializableMember { get; set; }
        public int FirstLeafIndex { get; set; }

        [XmlIgnore]
        public int VisibleLeavesBelowMe { get; set; }

        [XmlIgnore]
        public int OriginalSiblingIndex { get; set; }

        [XmlIgnore]
        public NumberFormat NumberFormat { get; set; }

        [XmlIgnore]
        public bool HasBeenRendered { get; set; }

        [XmlIgnore]
        public IPelvazoMember Member
        {
            get
            {
                // Throws when SerializableMember is null, as on spacers made through the private
                // constructor, so check HasMember first.
                return SerializableMember.Value;
            }
            set
            {
                SerializableMember.Value = value;
            }
        }

        public bool HasMember
        {
            get
            {
                // False both when there is no wrapper and when the wrapper holds no value.
                return SerializableMember != null && SerializableMember.HasValue;
            }
        }

        [XmlIgnore]
        public string Caption { get; set; }

        private bool? _isSummary;
        public bool IsSummary
        {
            get
            {
                if (!_isSummary.HasValue)
                {
                    // The result is cached on first read and not recomputed if Member is later
                    // reassigned; IsBlank and IsPlaceholder behave the same way.
                    _isSummary = HasMember && QueryPart.IsSummaryUniqueName(Member.UniqueName);
                }
                return _isSummary.Value;
            }
        }

        [XmlIgnore]
        public SummaryType SummaryType { get; set; }

        bool? _isBlank;
        public bool IsBlank
        {
            get
            {
                if (!_isBlank.HasValue)
                {
                    _isBlank = HasMember && IsBlankMember(Member.UniqueName);
                }
                return _isBlank.Value;
            }
        }

        bool? _isPlaceholder;
        public bool IsPlaceholder
        {
            get
            {
                if (!_isPlaceholder.HasValue)
                {
                    _isPlaceholder = HasMember && IsPlaceholderMember(Member);
                }
                return _isPlaceholder.Value;
            }
        }

        [XmlIgnore]
        public bool IsSpacer
        {
            get
            {
                // Spacer and ascendant are mutually exclusive and both require IsVirtual.
                return IsVirtual && !HasMember;
            }
        }

        [XmlIgnore]
        public bool IsAscendant
        {
            get
            {
                return IsVirtual && HasMember;
            }
        }

        [XmlIgnore]
        public ExpandableState ExpandableState { get; set; }

        [XmlIgnore]
        public bool IsExpandedOrCollapsed { get; set; }

        [XmlIgnore]
        public SerializableDictionary<StyleProperty, string> Style { get; private set; }

        [XmlIgnore]
        public bool IsSortable { get; set; }

        [XmlIgnore]
        public GarmeFen.Resources.CellSets.NodeAddress Address { get; set; }

        [XmlIgnore]
        public DateTime? Date
        {
            get
            {
                // Memberless nodes such as spacers report no date instead of throwing.
                if (!HasMember)
                    return null;
                return Member.DateValue;
            }
        }

        public PartialTupleTreeNodeInfo(IPelvazoMember member)
            : this()
        {
            // Only this constructor sets a member; the private one leaves SerializableMember null.
            this.SerializableMember = new SerializableUnknownType<IPelvazoMember>(member);
        }

        private PartialTupleTreeNodeInfo()
        {
            // Style starts empty in every instance, so it is never null.
            this.Style = new SerializableDictionary<StyleProperty, string>();
        }

        public static PartialTupleTreeNodeInfo CreateSpacerNodeInfo(
            PartialTupleTreeNodeInfo parentInfo)
        {
            if (parentInfo == null) throw new ArgumentNullException("parentInfo");
            // A spacer has no member, is virtual, and copies only the parent's Address.
            return new PartialTupleTreeNodeInfo()
            {
                IsVirtual = true,
                Address = parentInfo.Address
            };
        }

        public static PelvazoMember CreateBlankNodeMember()
        {
            return CreateBlankNodeMember(Guid.NewGuid());
        }

        private static PelvazoMember CreateBlankNodeMember(Guid id)
        {
            // Produces names of the form "[marker:guid]", so every call with a new GUID gives a
            // distinct blank name.
            return CreateBlankNodeMember(string.Format("[{0}:{1}]", _blankNodeMarker, id));
        }

        public static PelvazoMember CreateBlankNodeMember(string uniqueName)
        {
            // A blank member shows a single space as its caption.
            return new PelvazoMember(uniqueName, string.Empty, 0)
            {
                Caption = " "
            };
        }

        public static bool IsPlaceholderMember(IPelvazoMember member)
        {
            // A null member throws here.
            return IsPlaceholderMember(member.UniqueName);
        }

        public static bool IsPlaceholderMember(string uniqueName)
        {
            return uniqueName == PlaceholderMember.UniqueName;
        }

        public static PelvazoMember PlaceholderMember { get { return _placeholderMember; } }

        public bool ExpansionSuppressed { get; set; }

        public static PartialTupleTreeNodeInfo CreateBlankNodeInfo()
        {
            var blankMember = CreateBlankNodeMember();
            // Every blank node gets a fresh GUID, so two blank nodes never compare equal. It is
            // marked ordered, and its address is built from a one-member tuple.
            var node = new PartialTupleTreeNodeInfo(blankMember) { IsOrdered = true };
            node.Address = new GarmeFen.Resources.CellSets.NodeAddress(new PelvazoTuple(blankMember), false);
            return node;
        }

        public object Clone()
        {
            // Only the member, Caption, IsVirtual, IsOrdered, FirstLeafIndex and Address are
            // copied. Style, number format, expand state and the other fields start at defaults.
            // The cached blank, summary and placeholder flags are recomputed on first read.
            var info = HasMember
                ? new PartialTupleTreeNodeInfo(Member.Clone())
                : new PartialTupleTreeNodeInfo();

            info.Caption = Caption;
            info.IsVirtual = IsVirtual;
            info.IsOrdered = IsOrdered;
            info.FirstLeafIndex = FirstLeafIndex;
            info.Address = (GarmeFen.Resources.CellSets.NodeAddress)Address?.Clone();
            return info;
        }

        public override bool Equals(object obj)
        {
            var target = obj as PartialTupleTreeNodeInfo;
            // Two infos are equal when both have or both lack a member, their members are equal
            // when present, and their virtual flags match; all other fields are ignored.
            return target != null &&
                target.HasMember == HasMember &&
                (!HasMember || object.Equals(target.Member, Member)) &&
                target.IsVirtual == IsVirtual;
        }

        public override int GetHashCode()
        {
            // The member hash is XORed into zero and the result is inverted when virtual. A member
            // hash of 5 gives 5, or -6 when virtual, and a spacer gives -1. This matches Equals,
            // which compares the same two things.
            uint hash = 0;
            if (HasMember)
            {
                hash = hash ^ (uint)Member.GetHashCode();
            }
            if (IsVirtual)
            {
                hash = ~hash;
            }
            return (int)hash;
        }

        public static bool IsBlankMember(string uniqueName)
        {
            // Plain substring test, so a null name throws.
            return uniqueName.Contains(_blankNodeMarker);
        }

        public override string ToString()
        {
            // Spacer is tested before the member check, because a spacer also has no member and
            // would otherwise print "-no address-".
            if (IsSpacer)
            {
                return "-spacer-";
            }
            if (!HasMember)
            {
                return "-no address-";
            }
            return Member.UniqueName;
        }
    }
}
