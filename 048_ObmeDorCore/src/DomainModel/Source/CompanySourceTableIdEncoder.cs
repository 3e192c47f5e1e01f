using Autofac.AttributeExtensions;
using System;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Source
{
    /// <summary>
    /// Encodes the company into the schema
    /// </summary>
    [SingleInstance(As = new []{ typeof(ICompanySourceTableIdEncoder)})]
    public class CompanySourceTableIdEncoder : ICompanySourceTableIdEncoder
    {
        /// <summary>
        /// Used to escape other occurrences of the delimiter
        /// </summary>
        private const String EscapeCharacter = "|";

        /// <summary>
        /// Used to distinguish between the table and schema
        /// </summary>
        private const string SchemaTableDelimiter = "_|_";

        #region ICompanySourceTableIdEncoder Implementation
        
        /// <inheritdoc />
        public CompanyTableId Decode(SourceTableId sourceTableId)
        {
            var (company, tableSchema) = Parse(sourceTableId.Schema);
            return new CompanyTableId(new TableId(tableSchema, sourceTableId.Table), new CompanyValue(company));

        }

        /// <inheritdoc />
        public SourceTableId Encode(CompanyTableId companyTableId)
        {
            // Each part is escaped by doubling the escape character, so a delimiter inside a part
            // cannot be read as the separator.
            return new SourceTableId($"{Escape(companyTableId.Company.Value)}{SchemaTableDelimiter}{Escape(companyTableId.TableId.Schema)}", companyTableId.TableId.Table);
        }

        #endregion

        #region Helper Methods
        
        // Throws ArgumentNullException on a null schema and NamedTableIdInvalidEncodedIdException
        // unless the delimiter splits it into exactly two sections.
        private static (string Company, string TableSchema) Parse(String encodedSchema)
        {
            if (encodedSchema == null)
            {
                throw new ArgumentNullException(nameof(encodedSchema));
            }

            // StringSplitOptions.None keeps empty sections, so an empty company or schema still
            // gives two parts.
            var sections = encodedSchema.Split(new[] { SchemaTableDelimiter }, StringSplitOptions.None).ToArray();

            if (sections.Length != 2)
            {
                throw new NamedTableIdInvalidEncodedIdException();
            }

            var company = Unescape(sections[0]);
            var tableSchema = Unescape(sections[1]);
            
            return (company, tableSchema);
        }

        /// <summary>
        /// Removes escaping from address parts
        /// </summary>
        /// <param name="escapedText">the escaped text</param>
        /// <returns>the unescaped text</returns>
        private static String Unescape(String escapedText)
        {
            return escapedText.UnescapeByDoubling(EscapeCharacter);
        }

        /// <summary>
        /// Escapes addresses parts
        /// </summary>
        /// <param name="rawText">the raw part</param>
        /// <returns>the escaped text</returns>
        private static String Escape(String rawText)
        {
            return rawText.EscapeByDoubling(EscapeCharacter);
        }

        #endregion
    }
}
