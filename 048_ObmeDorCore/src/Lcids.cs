/*
 * Locale ID constants; 1033 is the Windows LCID for English (United States).
 */
namespace ObmeDor.Core;

public static class Lcids
{
  public const int EnglishUS = 1033;
}
