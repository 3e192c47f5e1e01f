/*
 * Exception raised for a hierarchy conflict in a set list, with localized message texts.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Resources.Query.QueryBuilders {

	public class DimensionalityConflictException : LocalizedException {

		public DimensionalityConflictException() : base("Hierarchy conflict in SetList", QueryText.Error_HierachyConflictInSetlist, Pelvazo.Query.QueryText.Error_Query) { }

	}

}
