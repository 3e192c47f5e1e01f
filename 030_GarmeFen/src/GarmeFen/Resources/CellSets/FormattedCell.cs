/*
 * Wraps a raw cell with a formatted value computed once in the constructor. DateTime and double
 * values are formatted through FormattedNumberFactory, and other non-null values are passed as NaN
 * together with the cube's formatted text. Null values are formatted only when cube formatting, a
 * format string or empty formatted text allows it. Localized failures become an error message, and
 * the cell's own error takes priority.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Localization;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets;

public class FormattedCell : IFormattedCell
{
	private readonly PelvazoCell _innerCell;
	private readonly string _formattingError;
	private readonly FormattedNumber? _content;
	public string FormatString { get; }
	public string CubeFormatString { get; }

	public FormattedCell(PelvazoCell baseCell, NumberFormat formatting)
	{
		_innerCell = baseCell;
		CubeFormatString = _innerCell.FormatString;
		try
		{
			if (baseCell.Value is not null)
			{
				var contentType = baseCell.Value.GetType();
				if (contentType == typeof(DateTime)) _content = FormattedNumberFactory.Create((DateTime)baseCell.Value, baseCell.FormattedValue, baseCell.FormatString, formatting, CubeFormatString);
				else if (contentType == typeof(double)) _content = FormattedNumberFactory.CreateFromCubeFormat((double)baseCell.Value, baseCell.FormattedValue, baseCell.FormatString, baseCell.Language, formatting, CubeFormatString);
				else _content = FormattedNumberFactory.CreateFromCubeFormat(double.NaN, baseCell.FormattedValue, baseCell.FormatString, baseCell.Language, formatting, CubeFormatString);
			}
			else if (formatting.FormatType == NumberFormatType.Cube || baseCell.FormatString.IsNotEmpty() || baseCell.FormattedValue.IsNullOrEmpty())
			{
				_content = FormattedNumberFactory.CreateFromCubeFormat(default, baseCell.FormattedValue, baseCell.FormatString, baseCell.Language, formatting, CubeFormatString);
			}
			else
			{
				// A null value with non-empty formatted text, no cube format string and a non-cube
				// format gets no content and reports a non-formattable error.
				_formattingError = FormattedNumberText.Error_NonFormattableCell;
			}
		}
		catch (LocalizedException ex)
		{
			_formattingError = ex.Message;
		}
		// Cube formats reuse the cell's FormatString property, while a custom format such as 0.00
		// is stored with literal double quotes around it.
		FormatString = formatting.FormatType == NumberFormatType.Cube ? Properties.Get("FormatString") : "\"" + formatting.FormatString + "\"";
	}

	public IReadOnlyDictionary<string, string> Properties => _innerCell.Properties;
	public string ErrorMessage => _innerCell.ErrorMessage ?? _formattingError;

	public bool HasError => ErrorMessage.IsNotEmpty();

	public bool HasContent => _content is not null;

	public FormattedNumber Content => _content.GetValueOrDefault();

	public string GetProperty(string key) => _innerCell.Properties.Get(key);
}
