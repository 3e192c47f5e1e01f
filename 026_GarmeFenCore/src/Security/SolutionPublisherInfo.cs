/*
 * An immutable pair of publisher key and name, with a shared Empty value.
 */
using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
   public class SolutionPublisherInfo
   {
      public static readonly SolutionPublisherInfo Empty = new SolutionPublisherInfo("", "");
      public SolutionPublisherInfo(string publisherKey, string publisherName)
      {
         PublisherKey = publisherKey;
         PublisherName = publisherName;
      }

      public string PublisherKey { get; private set; }
      public string PublisherName { get; private set; }

      public bool IsEmpty
      {
         get
         {
            // Emptiness depends on the key alone. A null or empty key counts as empty even when a
            // name is set.
            return PublisherKey.IsNullOrEmpty();
         }
      }
   }
}
