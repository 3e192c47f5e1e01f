/*
 * Optional localizable caption and description for the column with the given id.
 */
namespace ObmeDor.SerializationModel
{
    public class SColumnTranslation
    {
        public SColumnId ColumnId { get; set; }

        public SLocalizableString? Caption { get; set; }

        public SLocalizableString? Description { get; set; }
    }
}
