/*
 * Records a table referenced by name, with its table type and the source location of the
 * reference. All three properties are assigned only in the constructor.
 */
using Irony.Parsing;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class ImplicitPelvazoTableReference
    {
        public ImplicitPelvazoTableReference(string tableName, PelvazoTableType tableType, SourceLocation sourceLocation)
        {
            this.TableName = tableName;
            this.TableType = tableType;
            this.Location = sourceLocation;
        }

        public string TableName { get; private set; }

        public PelvazoTableType TableType { get; private set; }

        public SourceLocation Location { get; private set; }
    }
}
