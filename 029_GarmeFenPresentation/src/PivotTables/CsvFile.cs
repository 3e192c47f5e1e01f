/*
 * Turns a formatted pivot table snapshot into a UTF-8 CSV payload, with a file name made from the
 * snapshot name plus any warning messages. CreateCsvString lays the cells into a string matrix and
 * repeats a spanning cell into every position it covers. Each value is wrapped in double quotes
 * with inner quotes doubled. Fields are joined by commas and rows by the platform newline.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
	public class CsvFile : IFile
	{
		[NotNull] private readonly FormattedPivotTableSnapshot _snapshot;
		[NotNull] private readonly ICsvFormatProvider _csvFormatProvider;

		public const string CsvMimeType = "text/csv";

		private const string ColumnSeparator = ",";
		private const string DoubleQuote = "\"";

		public CsvFile([NotNull] FormattedPivotTableSnapshot snapshot, [NotNull] ICsvFormatProvider csvFormatProvider)
		{
			_snapshot = snapshot;
			_csvFormatProvider = csvFormatProvider;
		}

		#region Implementation of IFile

		/// <summary>
		/// The snapshot name comes first, then each warning's cleaned short description, all joined
		/// by underscores, e.g. name "Sales" with warning "too many rows" gives
		/// "Sales_TooManyRows.csv".
		/// </summary>
		public string FileName =>
			string.Join("_", _snapshot.Messages.Where(x => x.Type == MessageType.Warning).Select(x => ToFileNameSafe(x.ShortDescription)).Prepend(_snapshot.Name)).EscapeForWindowsFileName() +
			".csv";

		public string MimeType => CsvMimeType;

		public byte[] Data => Encoding.UTF8.GetBytes(CreateCsvString());

		#endregion

		internal string CreateCsvString()
		{
			// An empty snapshot yields an empty string, so Data is a zero-length array.
			if (_snapshot.Cells.IsEmpty) return string.Empty;

			var csvMatrix = new Matrix<string>(_snapshot.Cells.Width, _snapshot.Cells.Height);
			_snapshot.Cells.ForEach((FormattedPivotTableCell cell, int rowId, int columnId) => FillCsvMatrix(csvMatrix, cell, rowId, columnId));

			// Positions that no cell wrote stay null, which string.Join renders as an empty field.
			return string.Join(Environment.NewLine, csvMatrix.Select(row => string.Join(ColumnSeparator, row)));
		}

		private void FillCsvMatrix(Matrix<string> csvMatrix, FormattedPivotTableCell row, int rowId, int columnId)
		{
			// A cell spanning 2 columns and 3 rows from (c, r) writes the same quoted text into
			// all six positions (c..c+1, r..r+2).
			if (row != null)
				for (var x = 0; x < row.ColumnSpan; x++)
				for (var y = 0; y < row.RowSpan; y++)
					csvMatrix[columnId + x, rowId + y] = FormatTextForCsv(row);
		}

		private string FormatTextForCsv(FormattedPivotTableCell cell)
		{
			if (cell == null) return string.Empty;

			var format = _csvFormatProvider.GetFormat(cell.Content);

			string cellText;

			// The provider's format is used only when it returns one and a raw value exists;
			// otherwise the preformatted text is used, with null becoming empty.
			if (format != null && cell.Content.Value != null) cellText = format.FormatWith(cell.Content.Value);
			else cellText = cell.Content.FormattedValue ?? string.Empty;

			// Text a"b becomes "a""b"; every field is quoted, even empty ones.
			return cellText.EscapeByDoubling(DoubleQuote).SurroundWith(SurroundType.DoubleQuotes);
		}


		/// <summary>
		/// Invalid file-name characters become spaces, the text is title-cased in the current
		/// formatting culture, and all whitespace is removed, so "disk full" becomes "DiskFull".
		/// </summary>
		private static string ToFileNameSafe(string text)
		{
			var safe = text.Replace(Path.GetInvalidFileNameChars(), ' ');
			return CurrentCultures.Formatting.TextInfo.ToTitleCase(safe).RemoveAllWhitespace();
		}
	}
}
