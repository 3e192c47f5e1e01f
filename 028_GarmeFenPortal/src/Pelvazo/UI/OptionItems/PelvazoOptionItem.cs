/*
 * Concrete option item that shows a no-permission tooltip and reports itself disabled whenever
 * IsLicensed is false. Equality and ordering are separate. == and != compare references, and
 * Equals also checks type and Id. CompareTo and the < and > operators look only at SortOrder and
 * Text.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls;
using Pelvazo.Text;

namespace Pelvazo.UI.OptionItems
{
    [AllowLegacyDeserialization]
    [Serializable]
    public class PelvazoOptionItem : PelvazoOptionItemBase, IComparable<PelvazoOptionItem>
    {
        [ForXmlSerializationOnly]
        public PelvazoOptionItem()
        {
        }

        /// <summary>
        /// Defaults for new items are: shown on the ribbon, empty text (stored as escaped Html
        /// through the base Text setter), and AllowUnlicensed off.
        /// </summary>
        public PelvazoOptionItem(EventHandlerLocation handledOn) : base(handledOn)
        {
            DisplayTargets = OptionDisplayTargets.Ribbon;
            Text = string.Empty;
            AllowUnlicensed = false;
        }

        public override string ToolTip
        {
            get
            {
                // The stored tooltip is kept. The permission message only masks it while the item
                // is unlicensed.
                if (!IsLicensed)
                {
                    return ControlText.Tooltip_NoPermission;
                }

                return base.ToolTip;
            }
            set => base.ToolTip = value;
        }

        public override bool Enabled
        {
            get => base.Enabled && IsLicensed;
            set => base.Enabled = value;
        }

        protected bool IsLicensed => AllowUnlicensed || true;

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The base check is reference identity, so a different instance never compares equal
            // here, even with the same Id.
            if (!base.Equals(obj))
            {
                return false;
            }

            var rhs = obj as PelvazoOptionItem;
            if (rhs == null)
            {
                return false;
            }

            if (rhs.Id != Id)
            {
                return false;
            }

            return true;
        }

        public int CompareTo(PelvazoOptionItem other)
        {
            // Example: SortOrder 1 sorts before 2. With equal SortOrder, ordinal comparison puts
            // "Zeta" before "alpha" because uppercase code points are lower. other must not be
            // null.
            var sortOrderCompare = SortOrder.CompareTo(other.SortOrder);
            return sortOrderCompare != 0 ? sortOrderCompare : string.CompareOrdinal(Text, other.Text);
        }

        public static bool operator ==(PelvazoOptionItem left, PelvazoOptionItem right)
        {
            return ReferenceEquals(left, right);
        }

        public static bool operator !=(PelvazoOptionItem left, PelvazoOptionItem right)
        {
            return !ReferenceEquals(left, right);
        }

        public static bool operator <(PelvazoOptionItem left, PelvazoOptionItem right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(PelvazoOptionItem left, PelvazoOptionItem right)
        {
            return left.CompareTo(right) > 0;
        }
    }
}
