/*
 * Assembles a cell set from per-axis tuple sequences and a flat cell sequence, and keeps repeated
 * tuples on an axis apart by giving them distinct unique names. RenameDuplicates adds a ":dupe<n>"
 * marker to the last member of each repeat. StripDuplicateMarker, HasDuplicateMember,
 * GetDuplicateNumber and GetDuplicateMember read that marker back, or apply it to another member.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace Pelvazo.CubeModel.Factory
{
    public abstract class AbstractPelvazoCellSetFactory
    {
        private const string DuplicateMarker = ":dupe";
        private static readonly Regex DuplicateMarkerPattern = new Regex($@"{DuplicateMarker}(\d+)", RegexOptions.Compiled);

        /// <summary>
        /// Axis 0 gives the column count and axis 1 the row count, and at least two axes always
        /// exist before the grid is sized.
        /// </summary>
        protected static IPelvazoCellSet BuildPelvazoCellSet(IEnumerable<IEnumerable<PelvazoTuple>> axisTuples, IEnumerable<PelvazoCell> inputCells)
        {
            var axes = new List<PelvazoAxis>();

            // Axes are renamed lazily and run when PelvazoAxis consumes them, which changes
            // members of the input tuples in place.
            axes.AddRange(axisTuples.Select(a => new PelvazoAxis(RenameDuplicates(a))));

            // pad up to 2 axes
            while (axes.Count < 2)
            {
                axes.Add(new PelvazoAxis(new PelvazoTuple[] { }));
            }

            // Each length is at least 1, so an empty or padded axis still leaves room for one
            // cell. With 3 column tuples and no row axis, the grid is 1×3.
            var yLength = System.Math.Max(axes[1].Tuples.Count, 1);
            var xLength = System.Math.Max(axes[0].Tuples.Count, 1);
            var cells = new PelvazoCell[yLength, xLength];
            var rowPosition = 0;
            var columnPosition = 0;
            // Cells are laid out in row-major order. With xLength 3, the fourth input cell goes to
            // row 1, column 0.
            foreach (var cell in inputCells)
            {
                cells[rowPosition, columnPosition] = cell;
                columnPosition++;
                if (columnPosition >= xLength)
                {
                    columnPosition = 0;
                    rowPosition++;
                }
            }

            return new PelvazoCellSet(axes, cells);
        }

        /// <summary>
        /// Tuples are keyed by their comma-joined member unique names. The first tuple with a key
        /// is yielded unchanged, and the second and later ones get their count as the marker
        /// number, for example "…:dupe2" and then "…:dupe3".
        /// </summary>
        internal static IEnumerable<PelvazoTuple> RenameDuplicates(IEnumerable<PelvazoTuple> tuples)
        {
            var tupleCounts = new Dictionary<string, int>();

            foreach (PelvazoTuple tuple in tuples)
            {
                string key = tuple.Members
                                 .Select(m => m.UniqueName)
                                 .Join(",");
                tupleCounts[key] = tupleCounts.Get(key) + 1;

                if (tupleCounts[key] > 1)
                {
                    // Only the last member is renamed, and it must be a PelvazoMember or the cast
                    // throws.
                    var fixedMember = (PelvazoMember)tuple.Members.Last();
                    string fixedUName = AddDuplicateMarker(fixedMember.UniqueName, tupleCounts[key]);
                    tuple.ReplaceMember(fixedMember, fixedMember.Copy(fixedUName));
                }

                yield return tuple;
            }
        }

        /// <summary>
        /// Removes every ":dupe" followed by digits anywhere in the name, so
        /// "[A].[B].&amp;[5:dupe2]" becomes "[A].[B].&amp;[5]".
        /// </summary>
        public static string StripDuplicateMarker(string uniqueName)
        {
            return DuplicateMarkerPattern.Replace(uniqueName, string.Empty);
        }


        public static bool HasDuplicateMember(PelvazoTuple tuple)
        {
            return tuple.Members.Any(m => DuplicateMarkerPattern.IsMatch(m.UniqueName));
        }

        /// <summary>
        /// Names without the marker text return the given member itself. Otherwise the member is
        /// copied under its own unique name, carrying the same marker number that was found in the
        /// other name.
        /// </summary>
        public static IPelvazoMember GetDuplicateMember(IPelvazoMember nonDuplicate, string possibleDuplicateUniqueName)
        {
            if (!possibleDuplicateUniqueName.Contains(DuplicateMarker)) return nonDuplicate;
            int duplicateNumber = GetDuplicateNumber(possibleDuplicateUniqueName);
            return nonDuplicate.Copy(AddDuplicateMarker(nonDuplicate.UniqueName, duplicateNumber));
        }

        /// <summary>
        /// A trailing key with no brackets is wrapped first: in "[D].[H].&amp;5" a '[' goes in
        /// after the '&amp;', which gives "[D].[H].&amp;[5". Then the outer brackets are trimmed
        /// and one pair is put back around the name and marker, so "[D].[H].&amp;[5]" with number 2
        /// becomes "[D].[H].&amp;[5:dupe2]".
        /// </summary>
        private static string AddDuplicateMarker(string uniqueName, int duplicateNumber)
        {
            int dimensionSeperator = uniqueName.LastIndexOf(".", System.StringComparison.Ordinal);
            if (!uniqueName.EndsWith("]"))
            {
                uniqueName = uniqueName[dimensionSeperator + 1] == '&'
                    ? uniqueName.Insert(dimensionSeperator + 2, "[")
                    : uniqueName.Insert(dimensionSeperator + 1, "[");
            }

            return $"[{uniqueName.Trim('[', ']')}{DuplicateMarker}{duplicateNumber}]";
        }

        /// <summary>
        /// Returns 0 when the name carries no marker. Otherwise it returns the digits of the first
        /// marker, read with the invariant culture.
        /// </summary>
        public static int GetDuplicateNumber(string uniqueName)
        {
            var match = DuplicateMarkerPattern.Match(uniqueName);
            return match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
        }
    }
}
