/*
 * Dispatches a source load settings value to one of four callbacks by its concrete type and
 * returns that callback's result.
 */
using System;
using Pelvazo.Attributes;


namespace ObmeDor.Core.IncrementalLoad;

public static class SourceLoadSettingsExtensions
{
   /// <summary>
   /// Exactly one callback runs, and only during this call; the rest are never invoked.
   /// </summary>
   public static T Match<T>(
      this ISourceLoadSettings sourceLoadSettings,
      [InstantHandle]
      Func<FullLoadSourceLoadSettings, T> fullLoad,
      [InstantHandle]
      Func<IncrementalSourceLoadSettings, T> timestampIncrementalLoad,
      [InstantHandle]
      Func<PartitionedSourceLoadSettings, T> partitionedIncrementalLoad,
      [InstantHandle]
      Func<OneTimeSourceLoadSettings, T> oneTimeLoad)
   {
      // Cases are tried top to bottom, and the first matching type wins; null or any other
      // ISourceLoadSettings implementation reaches the discard and throws
      // ArgumentOutOfRangeException.
      return sourceLoadSettings switch
      {
         FullLoadSourceLoadSettings fullLoadSourceLoadSettings => fullLoad(fullLoadSourceLoadSettings),
         IncrementalSourceLoadSettings timestampLoadSourceLoadSettings => timestampIncrementalLoad(timestampLoadSourceLoadSettings),
         PartitionedSourceLoadSettings partitionedLoadSourceLoadSettings => partitionedIncrementalLoad(partitionedLoadSourceLoadSettings),
         OneTimeSourceLoadSettings oneTimeLoadSourceLoadSettings => oneTimeLoad(oneTimeLoadSourceLoadSettings),
         _ => throw new ArgumentOutOfRangeException(nameof(sourceLoadSettings))
      };
   }
}
