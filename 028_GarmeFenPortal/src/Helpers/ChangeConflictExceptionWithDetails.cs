/*
 * Wraps a LINQ to SQL change-conflict exception in one whose message also describes every
 * conflicting row. It lists the table and, for each conflicting column, the original, current and
 * database values.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Text;

namespace GarmeFen.Portal.Helpers
{
	public class ChangeConflictExceptionWithDetails : ChangeConflictException
	{
		public ChangeConflictExceptionWithDetails(ChangeConflictException inner, DataContext context)
			: base(inner.Message + " " + GetChangeConflictExceptionDetailString(context)) { }

		static string GetChangeConflictExceptionDetailString(DataContext context)
		{
			var sb = new StringBuilder();
			// Reads the conflicts the context holds when the exception is built. If there are
			// none, the message is the inner message followed by a single space.
			foreach (var changeConflict in context.ChangeConflicts)
			{
				MetaTable metatable = context.Mapping.GetTable(changeConflict.Object.GetType());
				sb.AppendLine("Table name     : " + metatable.TableName);
				foreach (var memChangeConflict in changeConflict.MemberConflicts)
				{
					sb.AppendLine("Column name    : " + memChangeConflict.Member.Name);
					sb.AppendLine(string.Format("Original value : {0}", memChangeConflict.OriginalValue));
					sb.AppendLine(string.Format("Current value  : {0}", memChangeConflict.CurrentValue));
					sb.AppendLine(string.Format("Database value : {0}", memChangeConflict.DatabaseValue));
					sb.AppendLine();
				}
			}

			return sb.ToString();
		}
	}
}
