/*
 * Cell set placeholder kinds Columns, Rows and Filters, valued 0 to 2.
 */
namespace GarmeFen.Portal.Controls;

public enum CellSetPlaceholderType
{
	Columns,
	Rows,
	Filters
}
