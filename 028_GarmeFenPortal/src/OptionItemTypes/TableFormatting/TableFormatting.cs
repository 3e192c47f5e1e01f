/*
 * Declares empty internal classes; NumericFormat and CurrencyFormat share names with the public
 * classes in Gauge but are separate types.
 */
namespace GarmeFen.Portal.OptionItemTypes.TableFormatting;

internal class NumericFormat;

internal class CurrencyFormat;

internal class NumberDecimalsFormat;

internal class DisplayUnitFormat;

internal class RedNegativesFormat;

internal class CustomNumericFormat;

internal class MemberLevelGradient;

internal class IncreaseHeaderIndenting;

internal class DecreaseHeaderIndenting;

internal class PrimaryBackgroundColor;

internal class SecondaryBackgroundColor;
