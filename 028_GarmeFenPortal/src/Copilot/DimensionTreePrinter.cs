/*
 * Renders a cube's dimension tree as indented plain text. The measures block comes first, then the
 * dimensions block with their hierarchies, levels, named sets and calculated members. The
 * two-argument-free Print(tree) builds the body, and the three-argument overload puts a cube
 * header above it. Items that carry a display-folder path go through BucketByFolder, which builds
 * a FolderBucket tree, and EmitBucket writes that tree one indent deeper per folder segment. Each
 * list is sorted case-insensitively by name, or by ordinal for levels, so repeated calls on the
 * same tree give the same text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Ajax.Utilities;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Copilot;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;

namespace GarmeFen.Portal.Copilot {
    /// <summary>
    /// Renders a <see cref="DimensionTree"/> as a plain-text, indented hierarchy designed
    /// for LLM consumption: measures first, dimensions second. Each node is followed by a
    /// symbol so an observer can still tell a hierarchy from a level from a calculated member.
    /// </summary>
    public static class DimensionTreePrinter {
        /// <summary>
        /// Each symbol follows a node's name after one space, and Legend pairs each with its label,
        /// so a change here changes both the output and the glossary.
        /// </summary>
        const string MeasureGroupSymbol = "▦";
        const string MeasureSymbol = "Σ";
        const string CalcMemberSymbol = "ƒ";
        const string DimensionSymbol = "◆";
        const string HierarchySymbol = "▼";
        const string LevelSymbol = "·";
        const string NamedSetSymbol = "§";
        const string DisplayFolderSymbol = "▸";

        /// <summary>
        /// Four spaces per depth step, so depth 2 gives eight spaces and depth 0 gives an empty
        /// string.
        /// </summary>
        static string Indent(int depth) => string.Concat(Enumerable.Repeat("    ", depth));

        /// <summary>
        /// The caption falls back in order: the definition's caption, then the connection's caption
        /// value, then the raw cube name. The header lines end in "\r\n" and a blank line separates
        /// them from the body.
        /// </summary>
        public static string Print(DimensionTree tree, ICubeConnectionInfo connection, ICubeDefinition cubeDef) {
            var cubeCaption = cubeDef.Caption ?? connection.CubeCaption?.Value ?? connection.CubeName;
            var cube = DimensionTreeBuilder.NodeLink(cubeCaption, cubeCaption, connection, NodeType.Cube, connection.CubeName);
            return "Cube: " + cube + "\r\n"
                 + "Caption: " + cubeCaption + "\r\n"
                 + "<Description>" + (cubeDef.Description ?? "(none)") + "</Description>\r\n"
                 + "\r\n"
                 + Print(tree);
        }

        /// <summary>
        /// The middle empty element produces a blank line between the measures block and the
        /// dimensions block. Lines inside each block are joined with Environment.NewLine, while the
        /// blocks themselves are joined with "\r\n".
        /// </summary>
        public static string Print(DimensionTree tree)
            => new[] {
                   MeasuresLines(tree).Join(Environment.NewLine),
                   "",
                   DimensionsLines(tree).Join(Environment.NewLine),
               }
               .Join("\r\n");

        /// <summary>
        /// Groups sit at depth 1 under a depth-0 "Measures" line. Inside each group, its
        /// description, then its foldered calculated members, then its plain measures appear at
        /// depth 2.
        /// </summary>
        static IEnumerable<string> MeasuresLines(DimensionTree tree) {
            yield return "Measures";

            foreach (var group in tree.MeasureGroups.OrderBy(g => g.Name, StringComparer.OrdinalIgnoreCase)) {
                yield return Indent(1) + group.Name + " " + MeasureGroupSymbol;
                // A null, empty or whitespace-only description produces no line at all.
                if (group.Description.IsNotEmptyOrWhiteSpace())
                    yield return Indent(2) + ("<Description>" + group.Description + "</Description>");
                var groupDisplayFolders = BucketByFolder(
                    group.CalculatedMembers.OrderBy(cm => cm.Name, StringComparer.OrdinalIgnoreCase),
                    cm => cm.DisplayFolder,
                    cm => cm.Name + " " + CalcMemberSymbol);
                foreach (var line in EmitBucket(groupDisplayFolders, 2))
                    yield return line;
                foreach (var measure in group.Measures.OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase))
                    yield return Indent(2) + measure.Name + " " + MeasureSymbol;
            }

            // Measures not associated with any measure group
            yield return "";
            // This heading and its leading blank line are written even when there are no
            // unattached calculated members.
            yield return Indent(1) + "Calculated measures not associated with a measure group";
            var ungroupedDisplayFolders = BucketByFolder(
                tree.UnattachedCalculatedMembers.OrderBy(cm => cm.Name, StringComparer.OrdinalIgnoreCase),
                cm => cm.DisplayFolder,
                cm => cm.Name + " " + CalcMemberSymbol);
            foreach (var line in EmitBucket(ungroupedDisplayFolders, 2))
                yield return line;
        }

        /// <summary>
        /// A non-canonical role-play dimension is not listed on its own. Its name appears instead
        /// on the header of the canonical dimension that shares its group key. A dimension with a
        /// null key, or a canonical one, is printed normally.
        /// </summary>
        static IEnumerable<string> DimensionsLines(DimensionTree tree) {
            // Role-play siblings keyed by RolePlayGroupKey, so each canonical dim line
            // can name the others. Filtered to RolePlayGroupKey != null, which removes any
            // chance of a null key (which ToDictionary would throw on).
            var siblingsByGroupKey = tree.Dimensions
                                         .Where(d => d.RolePlayGroupKey != null && !d.IsCanonicalRolePlay)
                                         .GroupBy(d => d.RolePlayGroupKey!, d => d.Name)
                                         .ToDictionary(g => g.Key, g => g.ToArray());

            // This filter is the exact complement of the sibling filter above, so every dimension
            // is either printed or recorded as a sibling, never both.
            return tree.Dimensions
                       .Where(d => !(d.RolePlayGroupKey != null && !d.IsCanonicalRolePlay))
                       .OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
                       .ToList()
                       .SelectMany((d, i) => {
                            // A printed dimension whose key has no recorded siblings, or has no
                            // key, gets an empty list and therefore a plain header.
                            var siblings = d.RolePlayGroupKey != null
                                           && siblingsByGroupKey.TryGetValue(d.RolePlayGroupKey, out var siblingNames)
                                               ? siblingNames.OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToArray()
                                               : Array.Empty<string>();
                            var lines = DimensionLines(d, siblings);
                            // Only dimensions after the first get a leading blank line, so the
                            // blocks are separated without a leading or trailing empty line.
                            return i == 0
                                       ? lines
                                       : new[] { "" }.Concat(lines);
                        });
        }

        /// <summary>
        /// Attribute hierarchies come before user hierarchies, each set sorted by name. Every
        /// hierarchy's lines start at depth 1 under the depth-0 header.
        /// </summary>
        static IEnumerable<string> DimensionLines(DimensionNode dimension, IReadOnlyList<string> siblings) {
            yield return DimensionHeaderLine(dimension, siblings);

            if (!dimension.Description.IsNullOrWhiteSpace())
                yield return Indent(1) + ("<Description>" + dimension.Description + "</Description>");

            foreach (var attrHierarchy in dimension.Hierarchies.Where(h => h.IsAttributeHierarchy).OrderBy(h => h.Name, StringComparer.OrdinalIgnoreCase))
            foreach (var line in HierarchyLines(attrHierarchy))
                yield return line;

            foreach (var hierarchy in dimension.Hierarchies.Where(h => !h.IsAttributeHierarchy).OrderBy(h => h.Name, StringComparer.OrdinalIgnoreCase))
            foreach (var line in HierarchyLines(hierarchy))
                yield return line;
        }

        /// <summary>
        /// For example, a dimension "Date" with siblings "Ship Date" and "Order Date" renders as
        /// "Date ◆ (role-played as: Order Date, Ship Date)", because the caller has already sorted
        /// the siblings.
        /// </summary>
        static string DimensionHeaderLine(DimensionNode dimension, IReadOnlyList<string> siblings)
            => siblings.Count == 0
                   ? dimension.Name + " " + DimensionSymbol
                   : dimension.Name + " " + DimensionSymbol + " (role-played as: " + siblings.Join(", ") + ")";

        /// <summary>
        /// An attribute hierarchy is marked with the level symbol and lists no levels. A user
        /// hierarchy lists its levels by Ordinal at depth 2. Named sets and calculated members get
        /// separate folder trees, so a folder name used by both is printed twice.
        /// </summary>
        static IEnumerable<string> HierarchyLines(HierarchyNode hierarchy) {
            var hierarchySymbol = hierarchy.IsAttributeHierarchy ? LevelSymbol : HierarchySymbol;
            yield return Indent(1) + hierarchy.Name + " " + hierarchySymbol;
            if (!hierarchy.IsAttributeHierarchy)
                foreach (var level in hierarchy.Levels.OrderBy(l => l.Ordinal))
                    yield return Indent(2) + level.Name + " " + LevelSymbol;
            var setDisplayFolders = BucketByFolder(
                hierarchy.NamedSets.OrderBy(ns => ns.Name, StringComparer.OrdinalIgnoreCase),
                ns => ns.DisplayFolder,
                ns => ns.Name + " " + NamedSetSymbol);
            foreach (var line in EmitBucket(setDisplayFolders, 2))
                yield return line;
            var memberDisplayFolders = BucketByFolder(
                hierarchy.CalculatedMembers.OrderBy(cm => cm.Name, StringComparer.OrdinalIgnoreCase),
                cm => cm.DisplayFolder,
                cm => cm.Name + " " + CalcMemberSymbol);
            foreach (var line in EmitBucket(memberDisplayFolders, 2))
                yield return line;
        }

        /// <summary>
        /// The result is a tree whose root holds items with no folder path. A path such as "A\B"
        /// finds or creates folder A under the root and then B under A, and the leaf goes into B.
        /// Folder matching uses ==, so names that differ only in case become separate folders.
        /// Leaves keep the order in which items arrive.
        /// </summary>
        static FolderBucket BucketByFolder<T>(IEnumerable<T> items, Func<T, string> folderSelector, Func<T, string> leafFormatter) {
            var top = new FolderBucket();
            foreach (var item in items) {
                var folder = top;
                var path = folderSelector(item);
                if (path.IsNotEmpty()) {
                    // Display folders use '\' as the folder separator.
                    foreach (var segment in path.Split('\\')) {
                        var existing = folder.SubFolders.FirstOrDefault(f => f.Name == segment);
                        if (existing == null) {
                            existing = new FolderBucket { Name = segment };
                            folder.SubFolders.Add(existing);
                        }
                        folder = existing;
                    }
                }
                folder.LeafLines.Add(leafFormatter(item));
            }
            // Sort sub-folders deterministically at every depth so the output is stable across
            // runs (the caller's OrderBy already sorts the leaves).
            SortSubFolders(top);
            return top;
        }

        static void SortSubFolders(FolderBucket bucket) {
            // Sub-folders are compared case-insensitively, and the method recurses so every depth
            // ends up sorted.
            bucket.SubFolders.Sort(static (a, b) => StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));
            foreach (var sub in bucket.SubFolders)
                SortSubFolders(sub);
        }

        /// <summary>
        /// At each level, sub-folders are written before the loose leaves. A folder line sits at
        /// the given depth and its contents one step deeper. For example, at depth 2 a folder A
        /// holding "X ƒ" gives "        A ▸" followed by "            X ƒ".
        /// </summary>
        static IEnumerable<string> EmitBucket(FolderBucket bucket, int depth) {
            foreach (var sub in bucket.SubFolders) {
                yield return Indent(depth) + sub.Name + " " + DisplayFolderSymbol;
                foreach (var line in EmitBucket(sub, depth + 1))
                    yield return line;
            }

            foreach (var line in bucket.LeafLines)
                yield return Indent(depth) + line;
        }

        /// <summary>
        /// A mutable node of the folder tree. The root keeps its empty Name because EmitBucket only
        /// prints the names of sub-folders.
        /// </summary>
        sealed class FolderBucket {
            public string Name { get; init; } = "";

            public List<FolderBucket> SubFolders { get; } = [];

            public List<string> LeafLines { get; } = [];
        }

        /// <summary>
        /// Glossary of every symbol the printer emits, in the order users typically meet
        /// them walking the tree from top to bottom.
        /// </summary>
        public static readonly DimensionTreeSymbol[] Legend = [
            new() { Symbol = MeasureGroupSymbol,  NodeType = "Measure group" },
            new() { Symbol = MeasureSymbol,       NodeType = "Measure" },
            new() { Symbol = CalcMemberSymbol,    NodeType = "Calculated member" },
            new() { Symbol = DimensionSymbol,     NodeType = "Dimension" },
            new() { Symbol = HierarchySymbol,     NodeType = "Hierarchy" },
            new() { Symbol = LevelSymbol,         NodeType = "Level" },
            new() { Symbol = NamedSetSymbol,      NodeType = "Named set" },
            new() { Symbol = DisplayFolderSymbol, NodeType = "Display folder" },
        ];
    }

}
