/*
 * Wraps a LINQ to SQL ChangeConflictException and appends to its message a readable report of each
 * conflicting table and column, with the original, current and database values.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Text;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    public class ChangeConflictExceptionWithDetails : ChangeConflictException
    {
        public ChangeConflictExceptionWithDetails(
            ChangeConflictException inner,
            DataContext context) :

                base(inner.Message + " " + GetChangeConflictExceptionDetailString(context))
        {
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists;
        /// with no conflicts it returns an empty string.
        /// </summary>
        static string GetChangeConflictExceptionDetailString(DataContext context)
        {
            var sb = new StringBuilder();
            foreach (ObjectChangeConflict conflict in context.ChangeConflicts)
            {
                // The table name comes from the mapping for the conflicting entity's runtime type.
                MetaTable metatable = context.Mapping.GetTable(conflict.Object.GetType());
                sb.AppendLine("Table name     : " + metatable.TableName);
                foreach (MemberChangeConflict item in conflict.MemberConflicts)
                {
                    sb.AppendLine("Column name    : " + item.Member.Name);
                    sb.AppendLine(string.Format("Original value : {0}", item.OriginalValue));
                    sb.AppendLine(string.Format("Current value  : {0}", item.CurrentValue));
                    sb.AppendLine(string.Format("Database value : {0}", item.DatabaseValue));
                    // A blank line separates each column's block.
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }

}
