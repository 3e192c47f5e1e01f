/*
 * Profile options that hold nothing. Getters return null, false, an empty sequence or a default
 * value. Every setter and mutator discards its input, so code can read and write profile settings
 * when no real profile exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using JetBrains.Annotations;

using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
   public class NullProfileOptions : IProfileOptions
   {
      [CanBeNull]
      public DateTime? CurrentDateOverride
      {
         get { return null; }
         // The setter ignores the value, so a read after a write still returns null.
         set { } // nothing to do
      }

      [CanBeNull]
      public string EmailAddress
      {
         get { return null; }
         set { } // nothing to do
      }
      public bool ViewPersonalFolders
      {
         get
         {
            return false;
         }
         set { } // nothing to do
      }

      [NotNull]
      public IEnumerable<ResourceReference<Resource>> Favorites
      {
         // Returns an empty sequence rather than null, which honours NotNull so callers can
         // enumerate without a check.
         get { return Enumerable.Empty<ResourceReference<Resource>>(); }
      }

      public bool IsFavoritesHomepage
      {
         get { return false; }
      }

      [NotNull]
      public IResourceReference ResourceHomepage
      {
         // Builds a new empty reference on each read to satisfy NotNull.
         get { return new ResourceReference<Resource>(); }
         set { } // nothing to do
      }
      
      [CanBeNull]
      public CultureInfo FormattingCulture
      {
         get { return null; }
         set { } // nothing to do
      }

      [CanBeNull]
      public CultureInfo LastFormattingCulture
      {
         get { return null; }
         set { } // nothing to do
      }

      [CanBeNull]
      public CultureInfo LastLogOnCulture
      {
         get { return null; }
         set { } // nothing to do
      }

      [CanBeNull]
      public CultureInfo LastCubeCulture
      {
         get { return null; }
         set { } // nothing to do
      }

      [CanBeNull]
      public CultureInfo Culture
      {
         get { return null; }
         set { } // nothing to do
      }

      public void AddFavorite(ResourceReference<Resource> resource)
      {
         // nothing to do
      }

      public void RemoveFavorite(ResourceReference<Resource> resource)
      {
         // nothing to do
      }

      public void SetFavoritesAsHomepage()
      {
         // nothing to do
      }

      public void ClearHomepage()
      {
         // nothing to do
      }

      public T GetCustomOrDefault<T>(string key)
      {
         // Nothing is ever stored, so any key gives default(T). For example,
         // GetCustomOrDefault<int> returns 0 and GetCustomOrDefault<string> returns null.
         return default(T);
      }

      public void SetCustom<T>(string key, T value)
      {
         // nothing to do
      }

      /// <summary>
      /// The profile service is not called, so nothing is persisted.
      /// </summary>
      public void Save(IProfileService profileService)
      {
         // nothing to do
      }
   }
}
