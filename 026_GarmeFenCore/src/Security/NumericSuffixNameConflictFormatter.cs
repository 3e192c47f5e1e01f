/*
 * Names duplicates by formatting the original name with a number.
 */
using GarmeFen.Core.Resources;

using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
   public class NumericSuffixNameConflictFormatter : INameConflictFormatter
   {
      public string GetNameForDuplicate(string originalName, int index)
      {
         // The index is zero-based but the shown number is one-based: index 0 gives 1, index 1
         // gives 2.
         return CoreResourceText.NameMultiple.FormatWith(originalName, index + 1);
      }
   }
}
