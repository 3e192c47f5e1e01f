/*
 * Shared upper limits on default pipeline name and column name lengths.
 */
namespace ObmeDor.Core;

public static class MaxDefaultLengths
{
  public const int MaxPipelineNameLength = 65;
  public const int MaximumColumnNameLength = 65;
}
