/*
 * Defines a serializable option item that forms a tree through Items, plus static helpers that
 * merge, order and tag such trees. Each item is identified by a type and an optional suffix,
 * encoded as a string Id by OptionId. The Id setter reverses that encoding, resolving the type
 * from AssemblyQualifiedName if that was assigned first, otherwise by searching two assemblies.
 * MergeAndSort, OrderBySortIndex and SetOwnerIds change the Items lists of the objects they are
 * given. Several properties exist only so serializers emit and accept type information, and their
 * setters discard input.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Portal;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Text;
using Pelvazo.Web.Core;
// ReSharper disable UnusedMember.Global

#nullable enable

namespace Pelvazo.UI.OptionItems
{
    [AllowLegacyDeserialization]
    [Serializable]
    public class PelvazoOptionItemBase
    {
        /// <summary>
        /// Child items, which the static helpers merge and reorder in place.
        /// </summary>
        public List<PelvazoOptionItemBase> Items { get; } = new();

        public string Group { get; set; } = string.Empty;

        /// <summary>
        /// Type identity of the item, kept in step with _assemblyQualifiedName by the Name setter.
        /// </summary>
        private Type? _name;
        private string? _assemblyQualifiedName;
        private string? _imageUrl;

        [ForXmlSerializationOnly]
        public PelvazoOptionItemBase()
        {
        }

        public PelvazoOptionItemBase(EventHandlerLocation handledOn) : this()
        {
            HandledOn = handledOn;
        }

        // ReSharper disable once InconsistentNaming
        public string? __type
        {
            // Carries the runtime type's assembly-qualified name into serialized output; the empty
            // setter lets deserialization accept the field without changing anything.
            get => GetType().AssemblyQualifiedName;
            // ReSharper disable once ValueParameterNotUsed
            // ReSharper disable once UnusedParameter.Local
            // ReSharper disable once UnusedMember.Local
#nullable disable
            set {}
#nullable restore
        }
        
        /// <summary>
        /// Defaults to the short runtime type name, and subclasses may override it; incoming values
        /// are discarded.
        /// </summary>
        public virtual string ClientType
        {
            [ForXmlSerializationOnly]
            get => GetType().Name;
            [ForXmlSerializationOnly]
#nullable disable
            set {}
#nullable restore
        }

        public EventHandlerLocation HandledOn { get; set; }

        [ScriptIgnore]
        [JsonIgnore]
        public Type? Name
        {
            get => _name;
            // Assigning null here also clears the cached assembly-qualified name.
            set { _name = value; _assemblyQualifiedName = _name?.AssemblyQualifiedName; }
        }
        
        public string? AssemblyQualifiedName
        {
            [ForXmlSerializationOnly]
            get => _assemblyQualifiedName;
            [ForXmlSerializationOnly]
            set => _assemblyQualifiedName = value;
        }

        public string? IdSuffix { get; set; }

        public string? Id
        {
            // Name must be set before this is read, because OptionId reads Name.FullName.
            get => OptionId(Name!, IdSuffix);
            set
            {
                // For example, "Foo_Bar_Baz__x" splits into "Foo_Bar_Baz" and "x", giving the type
                // name "Foo.Bar.Baz" and the suffix "x".
                var parts = value.Split("__");

                if (parts.Length == 0)
                {
                    Name = null;
                    IdSuffix = null;
                }
                else
                {
                    var typeName = parts[0].Replace("_", ".");

                    // This takes effect only if AssemblyQualifiedName was assigned before Id. If
                    // it does not resolve, the Name setter clears it and the lookups below run.
                    if (AssemblyQualifiedName is not null)
                    {
                        Name = Type.GetType(AssemblyQualifiedName);
                    }

                    if (Name is null)
                    {
                        // The lookup tries the assembly of the runtime subclass first, then the
                        // assembly that holds the Separator type.
                        var thisAssembly = GetType().Assembly;
                        Name = Type.GetType($"{typeName}, {thisAssembly.FullName}");

                        if (Name is null)
                        {
                            var markerAssembly = typeof(GarmeFen.Portal.OptionItemTypes.Separator).Assembly;
                            Name = Type.GetType($"{typeName}, {markerAssembly.FullName}");
                        }

                        if (Name is null)
                        {
                            // An unresolvable type aborts the assignment instead of leaving Name
                            // null.
                            throw new InvalidOperationException($"Could not resolve option type: {typeName}");
                        }
                    }

                    if (parts.Length > 1)
                    {
                        IdSuffix = parts[1];
                    }
                    else
                    {
                        IdSuffix = null;
                    }
                }  
            }
        }

        public string? OwnerId { get; set; }

        public string? CommandTypeName { get; set; }

        public string Text
        {
            // Text is not stored separately; it round-trips through Html in escaped form.
            get => JavaScriptHelper.UnescapeHtml(Html);
            set => Html = JavaScriptHelper.EscapeForHtml(value);
        }

        public string? Html { get; set; }

        public string? Value { get; set; }

        public OptionItemSize Size { get; set; }

        public bool Checked { get; set; }

        public virtual bool Enabled { get; set; }

        public bool Hidden { get; set; }

        public virtual OptionDisplayTargets DisplayTargets { get; set; }

        public virtual string? ToolTip { get; set; }

        public RichTooltip? RichTooltip { get; set; }

        [ScriptIgnore]
        [JsonIgnore]
        public ContentPath? ImageContentPath { get; set; }

        public string? ImageUrl
        {
            set => _imageUrl = value;
        }

        public string? IconClass { get; set; }

        public string? IconName { get; set; }

        public bool AllowUnlicensed { get; set; }

        public int SortOrder { get; set; }

        public static string OptionId<T>()
        {
            return OptionId<T>(null);
        }

        public static string OptionId<T>(string? idSuffix)
        {
            return OptionId(typeof(T), idSuffix);
        }

        public static string OptionId(Type name)
        {
            return OptionId(name, null);
        }

        private static string OptionId(Type name, string? idSuffix)
        {
            // For example, type Foo.Bar.Baz with suffix "x" becomes "Foo.Bar.Baz..x" and then
            // "Foo_Bar_Baz__x", which the Id setter splits back apart.
            var optionIdBase = name.FullName;

            if (idSuffix.IsNotEmpty())
            {
                optionIdBase += $"..{idSuffix}";
            }

            return optionIdBase.Replace(".", "_");
        }

        public virtual void Update(PelvazoOptionItemBase item)
        {
            // Identity, text, children and ordering of this instance are left untouched;
            // subclasses can copy more by overriding.
            Checked = item.Checked;
            Enabled = item.Enabled;
            Value = item.Value;
        }

        public static IEnumerable<PelvazoOptionItemBase> MergeAndSort(IEnumerable<PelvazoOptionItemBase> items, OptionDisplayTargets filter)
        {
            var result = new List<PelvazoOptionItemBase>();

            // Only items whose DisplayTargets include every flag in filter are kept. Their Ids are
            // taken in SortOrder order, with duplicates dropped.
            foreach (var id in items
                         .Where(i => i.DisplayTargets.HasFlag(filter))
                         .OrderBy(i => i.SortOrder)
                         .Select(i => i.Id)
                         .Distinct().ToList())
            {
                // The item kept is the first one with this Id in input order, not the one with the
                // lowest SortOrder.
                var first = items.First(i => i.Id == id);
                // Children of every item sharing this Id are pooled, so duplicate items merge
                // their submenus.
                var childrenForId = items.Where(i => i.Id == id).SelectMany(i => i.Items).ToList();

                // Groups are ranked by their first child in SortOrder. For example, children A
                // (group "x", order 3) and B (group "y", order 1) rank "y" before "x".
                var orderedChildGroups = childrenForId
                    .OrderBy(i => i.SortOrder)
                    .Select(i => i.Group)
                    .Distinct()
                    .ToList();

                // Children are merged recursively, then ordered by group rank, SortOrder and Text,
                // and they replace the kept item's own children.
                var theseChildren = MergeAndSort(childrenForId, filter).OrderBy(i => orderedChildGroups.IndexOf(i.Group)).ThenBy(i => i.SortOrder).ThenBy(i => i.Text).ToList();
                first.Items.Clear();
                first.Items.AddRange(theseChildren);
                result.Add(first);
            }

            return result;
        }

        public static IEnumerable<PelvazoOptionItemBase> OrderBySortIndex(IEnumerable<PelvazoOptionItemBase> items)
        {
            // Each item's descendants are sorted first, while the returned top level is ordered
            // lazily by SortOrder.
            items.ForEach(OrderChildren);

            return items.OrderBy(i => i.SortOrder);
        }

        private static void OrderChildren(PelvazoOptionItemBase item)
        {
            var sorted = OrderBySortIndex(item.Items).ToList();

            item.Items.ReplaceWith(sorted);
        }

        public static void SetOwnerIds(IEnumerable<PelvazoOptionItemBase> items, string ownerId)
        {
            // Every item in the tree, nested Items included, gets the same owner.
            items.TreePreorder(i => i.Items).ForEach(i => i.OwnerId = ownerId);
        }

        public override int GetHashCode()
        {
            // Combines the type and SortOrder, formatted with the invariant culture so the string
            // does not vary with locale.
            return (Name?.ToString() + "." + SortOrder.ToString(CultureInfo.InvariantCulture)).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override string ToString()
        {
            // Produces text such as "Runtime.Type:Item.Type/Label".
            return $"{GetType()}:{Name}/{Text}";
        }
    }
}
