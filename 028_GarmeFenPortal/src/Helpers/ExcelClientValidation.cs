/*
 * Decides which add-in origins and token audiences the portal accepts for a request, based on the
 * configured mode. It always allows Live, adds Test in Test mode, and adds Dev either in Dev mode
 * or when the request proves it comes from a development client. That proof is a "DevTimeSig"
 * header of the form "timestamp:signature", where the timestamp must lie within two minutes of
 * server time and carry a valid RSA signature. A browser preflight that only announces that header
 * is also accepted.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Tokens;
using Serilog;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IExcelClientValidation)])]
public class ExcelClientValidation : IExcelClientValidation
{
	private static readonly JsonWebKey DevelopmentClientPublicKey = new(/*lang=json*/ """
		{
			"alg": "RS256",
			"e": "AQAB",
			"ext": true,
			"key_ops": [
				"verify"
			],
			"kty": "RSA",
			"n": "t2a3CevlolngZDNY6dbXT0WUgna-GTa9bushf6DfPtP4FYwInXJyWUr19VP4sbVyYMy8WV6jOpvAyYvdVwnNxiwH6VGNpTVyStshFsabYTk4mZEFjj2P6T6SdLyJIXGnxUxEW1W2W15yrFaO8_wVUjYG_gGpCHss1zzVqKOZ4Yd7g1nrELTVD6M9q9-auKupNghjpoZPBapgIkk9x-yLBifEqj6g4G-TUb6L4nYYXguXxdISeyecQ65asW9xJDb-zJ8aRU81-mi_EWoQI-tHU_s_1i0oYhwHtTtPnrm-xTD3vz8t-oNGl71Lw6y061PqP_3awHqxIJ-bKry4xiowjw"
		}
		""");

	/// <summary>
	/// Built once from the embedded key's modulus and exponent and imported into a fresh RSA
	/// instance on every verification.
	/// </summary>
	private static readonly RSAParameters RsaParameters = new()
	{
		Modulus = Base64UrlEncoder.DecodeBytes(DevelopmentClientPublicKey.N),
		Exponent = Base64UrlEncoder.DecodeBytes(DevelopmentClientPublicKey.E),
	};

	private readonly ILogger _logger;
	private readonly LiveExcelModeSetting _liveMode;
	private readonly ExcelAddInBaseUrl _excelAddInBaseUrl;
	private readonly AdditionalExcelAddInBaseUrls _additionalExcelAddInBaseUrls;
	private readonly ExcelAddInClientId _excelAddInClientId;

	public ExcelClientValidation(ILogger logger, LiveExcelModeSetting liveMode, ExcelAddInBaseUrl excelAddInBaseUrl, AdditionalExcelAddInBaseUrls additionalExcelAddInBaseUrls,
		ExcelAddInClientId excelAddInClientId)
	{
		_logger = logger;
		_liveMode = liveMode;
		_excelAddInBaseUrl = excelAddInBaseUrl;
		_additionalExcelAddInBaseUrls = additionalExcelAddInBaseUrls;
		_excelAddInClientId = excelAddInClientId;
	}

	public bool IsValidDevClient(string? devTimeSignature)
	{
		// A split limit of 2 keeps any later colons inside the signature. For example, "123:ab:cd"
		// gives "123" and "ab:cd", while a value with no colon fails the pattern and returns
		// false.
		var toVerify = devTimeSignature?.Split(new[] { ':' }, 2);
		if (toVerify is [{ } unixTimeString, { } signature]
			&& long.TryParse(unixTimeString, out long unixTime)
			&& IsCurrentTime(unixTime))
		{
			return IsValidTimeSignature(unixTimeString, signature);
		}

		return false;
	}

	public string[] GetAllowedExcelOrigins(string method, IHeaderAccessor headers)
	{
		// Each allowed mode's base URL is prefixed with https and cut down to scheme, host and
		// port. The additional base URLs are always appended, whatever mode applies.
		return GetAllowedModes(method, headers)
			.Select(_excelAddInBaseUrl.BaseUrlForMode)
			.Select(baseUrl => new Uri("https://" + baseUrl).GetLeftPart(UriPartial.Authority))
			.Concat(_additionalExcelAddInBaseUrls.Value.Select(url => new Uri("https://" + url).GetLeftPart(UriPartial.Authority)))
			.ToArray();
	}

	public string[] GetAllowedExcelAudiences(string method, IHeaderAccessor headers)
	{
		return GetAllowedModes(method, headers)
			.Select(mode => "api://" + _excelAddInBaseUrl.BaseUrlForMode(mode) + _excelAddInClientId.ClientIdForMode(mode))
			.Concat(_additionalExcelAddInBaseUrls.Value.Select(url => $"api://{new Uri("https://" + url).Authority}/{_excelAddInClientId}"))
			.Append(_excelAddInClientId.ToString())
			.ToArray();
	}

	private bool IsDevClientAllowed(string method, IHeaderAccessor headers)
	{
		string? devTimeSignature = headers["DevTimeSig"];
		return IsValidDevClient(devTimeSignature) || IsDevClientPreflight(method, headers);
	}

	private static bool IsDevClientPreflight(string method, IHeaderAccessor headers)
	{
		string? origin = headers["Origin"];
		string? requestHeader = headers["Access-Control-Request-Headers"];

		// A CORS preflight carries only the names of the headers to follow, not their values. The
		// signature cannot be checked here, so the method must be OPTIONS, the origin must be the
		// fixed local development origin, and the header list must name devtimesig.
		return method.Equals(HttpMethod.Options.Method, StringComparison.OrdinalIgnoreCase)
			&& string.Equals(origin, "https://localhost:3000", StringComparison.OrdinalIgnoreCase)
			&& requestHeader is not null && requestHeader.Split(',').Any(h => h.Trim().Equals("devtimesig", StringComparison.OrdinalIgnoreCase));
	}

	private IReadOnlyList<ExcelMode> GetAllowedModes(string method, IHeaderAccessor headers)
	{
		// Live is always first. In Test mode the result is [Live, Test], plus Dev when the request
		// qualifies as a development client.
		List<ExcelMode> allowed = [ExcelMode.Live];
		if (_liveMode == ExcelMode.Test)
		{
			allowed.Add(ExcelMode.Test);
		}

		if (_liveMode == ExcelMode.Dev || IsDevClientAllowed(method, headers))
		{
			allowed.Add(ExcelMode.Dev);
		}

		return allowed;
	}

	private bool IsCurrentTime(long unixTimeMs)
	{
		var clientTime = DateTimeOffset.FromUnixTimeMilliseconds(unixTimeMs);
		var serverTime = DateTimeOffset.Now;

		const int difference = 2;
		// The timestamp is read as milliseconds since the Unix epoch, and both bounds are
		// exclusive. With the server at 12:00:00, only client times strictly between 11:58:00 and
		// 12:02:00 pass.
		bool result = clientTime > serverTime.AddMinutes(-difference) && clientTime < serverTime.AddMinutes(difference);
		if (!result)
		{
			_logger.Warning("Development client time {ClientTime} doesn't match server time {ServerTime}", clientTime, serverTime);
		}

		return result;
	}

	private bool IsValidTimeSignature(string unixTimeString, string signature)
	{
		using var rsa = RSA.Create();
		rsa.ImportParameters(RsaParameters);

		var bytes = Base64UrlEncoder.DecodeBytes(signature);
		// The signature covers the UTF-8 bytes of the timestamp exactly as sent, so "0123" and
		// "123" need different signatures even though both parse to the same number.
		var dataToVerify = Encoding.UTF8.GetBytes(unixTimeString);
		bool result = rsa.VerifyData(dataToVerify, bytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		if (!result)
		{
			_logger.Warning("Development client signature is invalid");
		}

		return result;
	}
}

public interface IExcelClientValidation
{
	bool IsValidDevClient(string? devTimeSignature);
	string[] GetAllowedExcelOrigins(string method, IHeaderAccessor headers);
	string[] GetAllowedExcelAudiences(string method, IHeaderAccessor headers);
}
