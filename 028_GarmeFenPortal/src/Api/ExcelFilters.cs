/*
 * The Swagger schema filter reads the constructor parameter's Description into the docs.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace GarmeFen.Portal.Api;

public record ExcelFilters(
	[Description("A list of member unique names to apply as global filters in the workbook.")]
	[property: Required]
	string[] Members
);
