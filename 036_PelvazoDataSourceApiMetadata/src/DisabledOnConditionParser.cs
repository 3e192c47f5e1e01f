/*
 * Turns a disabled-on condition string into a checked condition tree for the given settings. The
 * tokenizer and parser run first, and the parse must consume every token. ValidatedCondition then
 * walks the syntax tree. Each place that needs a boolean must get a bool literal, a Bool setting
 * or a nested condition. Both sides of equality and 'in' tests must have the same type, as
 * computed by ExpressionType. Setting names are resolved against the supplied array through
 * FindSettingOrThrow, and each failure is raised as one of the exception types declared below.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Serialization;
using Superpower;

namespace Pelvazo.DataSource.Api.Metadata;

public class DisabledOnConditionParser : IDisabledOnConditionParser
{
	private readonly DisabledOnParser _disabledOnParser;
	private readonly DisabledOnTokenizer _disabledOnTokenizer;

	public DisabledOnConditionParser(DisabledOnParser disabledOnParser, DisabledOnTokenizer disabledOnTokenizer)
	{
		_disabledOnParser = disabledOnParser;
		_disabledOnTokenizer = disabledOnTokenizer;
	}

	/// <summary>
	/// Throws FailedToParseConditionException when the parser fails or when it stops before the
	/// last token, so a valid condition followed by extra tokens is rejected.
	/// </summary>
	public IDisabledOnCondition GetDisabledOnSettingConditionFromMetadata(string disableOnCondition, MDataSourceSetting[] allSettings)
	{
		var tokenList = _disabledOnTokenizer.Tokenize(disableOnCondition);

		var disabledOnTokens = _disabledOnParser.ParseExpression(tokenList);
		// The failed result's string form becomes the exception message.
		if (!disabledOnTokens.HasValue)
			throw new FailedToParseConditionException(disabledOnTokens.ToString());

		// A successful parse may cover only a prefix of the input; any token left over means the
		// whole string was not one expression.
		var hasTokensLeft = disabledOnTokens.Remainder.Any();
		if (hasTokensLeft)
			throw new FailedToParseConditionException("Did not match full expression");

		return ValidatedCondition(disableOnCondition, disabledOnTokens.Value, allSettings);
	}

	/// <summary>
	/// Match takes one handler per node kind, in this order: literal, setting reference, array,
	/// equal, in, and, not, or, then two parameterless conditions. A literal passes only in its
	/// third case, which TypeOfConstant maps to bool; the long and string cases throw. A bare array
	/// is rejected, and and/not/or recurse so that their operands must be booleans as well.
	/// </summary>
	private IDisabledOnCondition ValidatedCondition(string disabledOnCondition, DisabledOnConditionAst parsedDisabledOnConditionAst, MDataSourceSetting[] allSettings)
	{
		return parsedDisabledOnConditionAst.Match<IDisabledOnCondition>(
			literal => literal.Value.Match<BooleanLiteral>(
				_ => throw new BooleanValueExpectedException(disabledOnCondition),
				_ => throw new BooleanValueExpectedException(disabledOnCondition),
				b => new BooleanLiteral(b)),
			setting =>
			{
				var targetSetting = FindSettingOrThrow(setting.Setting, allSettings, disabledOnCondition);
				// A setting used directly as a condition must be Bool; an Int setting here throws
				// BooleanValueExpectedException.
				if (targetSetting.Type != MSettingType.Bool)
					throw new BooleanValueExpectedException(disabledOnCondition);

				return new BooleanSettingReference(setting.Setting);
			},
			array => throw new UnexpectedArrayException(disabledOnCondition),
			equalCondition =>
			{
				// Comparing an Int setting (long) with a string literal gives long against string
				// and throws SettingTypeMismatchException. Unknown settings and disallowed setting
				// types already throw inside ExpressionType, before any validation is built.
				var valueTypeOfLeft = ExpressionType(equalCondition.LeftValue, allSettings, disabledOnCondition);
				var valueTypeOfRight = ExpressionType(equalCondition.RightValue, allSettings, disabledOnCondition);

				if (valueTypeOfLeft != valueTypeOfRight)
					throw new SettingTypeMismatchException();

				return new EqualCondition()
				{
					LeftValue = ValidatedExpression(equalCondition.LeftValue, disabledOnCondition, allSettings),
					RightValue = ValidatedExpression(equalCondition.RightValue, disabledOnCondition, allSettings),
				};
			},
			inCondition =>
			{
				// The right side must be an array literal in the syntax; a setting reference there
				// throws ExpectedArrayException.
				if (inCondition.Values is not ArrayLiteralAst arrayLiteralAst)
					throw new ExpectedArrayException(disabledOnCondition);

				var valueTypeOfLeft = ExpressionType(inCondition.LeftValue, allSettings, disabledOnCondition);
				// For an array this is the shared element type, so an Int setting tested against
				// [1, 2] compares long with long.
				var valueTypeOfRight = ExpressionType(arrayLiteralAst, allSettings, disabledOnCondition);

				if (valueTypeOfLeft != valueTypeOfRight)
					throw new SettingTypeMismatchException();

				return new InCondition()
				{
					LeftExpression = ValidatedExpression(inCondition.LeftValue, disabledOnCondition, allSettings),
					Values = arrayLiteralAst.Values.Select(ast1 => ValidatedExpression(ast1, disabledOnCondition, allSettings)).ToArray(),
				};
			},
			andCondition => new AndCondition()
			{
				LeftCondition = ValidatedCondition(disabledOnCondition, andCondition.LeftConditionAst, allSettings),
				RightCondition = ValidatedCondition(disabledOnCondition, andCondition.RightConditionAst, allSettings),
			},
			notCondition => new NotCondition()
			{
				Condition = ValidatedCondition(disabledOnCondition, notCondition.ConditionAst, allSettings),
			},
			orCondition => new OrCondition()
			{
				LeftCondition = ValidatedCondition(disabledOnCondition, orCondition.LeftConditionAst, allSettings),
				RightCondition = ValidatedCondition(disabledOnCondition, orCondition.RightConditionAst, allSettings),
			},
			_ => new HasFileCondition(),
			_ => new HasGatewayCondition()
		);
	}

	/// <summary>
	/// Validates a node used as a value, not as a condition. Literals and setting references of any
	/// type pass, arrays throw, and condition nodes go back through ValidatedCondition. Type
	/// agreement is checked beforehand by the callers through ExpressionType, which also confirms
	/// that the referenced settings exist.
	/// </summary>
	private IDisabledOnExpression ValidatedExpression(DisabledOnConditionAst ast, string disabledOnCondition, MDataSourceSetting[] allSettings)
	{
		return ast.Match(
			ValidateConstant,
			ValidateSettingRef,
			array => throw new UnexpectedArrayException(disabledOnCondition),
			arg => ValidatedCondition(disabledOnCondition, arg, allSettings),
			arg => ValidatedCondition(disabledOnCondition, arg, allSettings),
			arg => ValidatedCondition(disabledOnCondition, arg, allSettings),
			arg => ValidatedCondition(disabledOnCondition, arg, allSettings),
			arg => ValidatedCondition(disabledOnCondition, arg, allSettings),
			_ => new HasFileCondition(),
			_ => new HasGatewayCondition()
		);

		IDisabledOnExpression ValidateConstant(LiteralValueOperandAst literal)
		{
			return new Literal()
			{
				Value = literal.Value,
			};
		}

		IDisabledOnExpression ValidateSettingRef(SettingReferenceOperandAst setting)
		{
			return new SettingReference(setting.Setting);
		}
	}

	/// <summary>
	/// Literals map to long, string or bool, settings are looked up and mapped by
	/// ConvertToReferenceType, and every condition node yields bool. For an array, the first
	/// element's type seeds Aggregate and every element must match it, so [1, "a"] gives long then
	/// string and throws SettingTypeMismatchException. An empty array makes First throw
	/// InvalidOperationException.
	/// </summary>
	private static Type ExpressionType(DisabledOnConditionAst ast, MDataSourceSetting[] allSettings,
		string disabledOnCondition)
	{
		return ast.Match(
			TypeOfConstant,
			setting =>
			{
				var correspondingSetting = FindSettingOrThrow(setting.Setting, allSettings, disabledOnCondition);

				return ConvertToReferenceType(correspondingSetting);
			},
			array => array.Values.Aggregate(ExpressionType(array.Values.First(), allSettings, disabledOnCondition), (t, v) =>
			{
				if (ExpressionType(v, allSettings, disabledOnCondition) != t)
					throw new SettingTypeMismatchException();

				return t;
			}),
			equalCondition => typeof(bool),
			inCondition => typeof(bool),
			andCondition => typeof(bool),
			notCondition => typeof(bool),
			orCondition => typeof(bool),
			_ => typeof(bool),
			_ => typeof(bool));

		Type TypeOfConstant(LiteralValueOperandAst literal)
		{
			return literal.Value.Match(
				_ => typeof(long),
				_ => typeof(string),
				_ => typeof(bool));
		}
	}

	/// <summary>
	/// Matches settings by key equality; when the lookup yields no setting, UnknownSettingException
	/// carries the key and the full condition text.
	/// </summary>
	private static MDataSourceSetting FindSettingOrThrow(SettingKeyOperandAst key, MDataSourceSetting[] allSettings, string disabledOnCondition)
	{
		return allSettings
			.SingleOrNoneIfMore(s => s.Key == key)
			.OrThrow(new UnknownSettingException(key, disabledOnCondition));
	}

	/// <summary>
	/// Password, Character and Enum settings compare as strings and Int as long. File, DateTime and
	/// StringList settings throw SettingNotAllowedException, and any other enum value throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	internal static Type ConvertToReferenceType(MDataSourceSetting setting)
	{
		return setting.Type switch
		{
			MSettingType.Bool => typeof(bool),
			MSettingType.String or MSettingType.Password or MSettingType.Character or MSettingType.Enum => typeof(string),
			MSettingType.Int => typeof(long),
			MSettingType.File => throw new SettingNotAllowedException(setting.Key),
			MSettingType.DateTime => throw new SettingNotAllowedException(setting.Key),
			MSettingType.StringList => throw new SettingNotAllowedException(setting.Key),
			_ => throw new ArgumentOutOfRangeException()
		};
	}
}

class SettingNotAllowedException : Exception
{
	public SettingNotAllowedException(string settingKey) : base($"Setting's ({settingKey}) type is not allowed in DisabledOn conditions")
	{
	}
}

class ExpectedArrayException : Exception
{
	public ExpectedArrayException(string disabledOnCondition)
		: base($"Expected array literal in 'in' condition: {disabledOnCondition}")
	{
	}
}

class UnexpectedArrayException : Exception
{
	public UnexpectedArrayException(string disabledOnCondition)
		: base($"Unexpected array literal in condition: {disabledOnCondition}")
	{
	}
}

class BooleanValueExpectedException : Exception
{
	public BooleanValueExpectedException(string disabledOnCondition)
		: base($"Non-boolean value used where a condition is expected: {disabledOnCondition}")
	{
	}
}

/// <summary>
/// Has no message of its own, so it does not carry the condition text.
/// </summary>
class SettingTypeMismatchException : Exception
{
}

class UnknownSettingException : Exception
{
	public UnknownSettingException(SettingKeyOperandAst setting, string disabledOnCondition)
		: base($"Unknown setting {setting} in condition: {disabledOnCondition}")
	{
	}
}

class FailedToParseConditionException : Exception
{
	public FailedToParseConditionException(string errorMessage)
		: base(errorMessage)
	{
	}
}
