/*
 * Yields the upgrade steps for the data source OAuth tokens resource. Each step is a versioned
 * JSON upgrader wrapped in the compressed-JObject adapter. Because the getter is an iterator,
 * steps are created lazily as the caller enumerates, and each new enumeration creates new
 * instances.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2019P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2019P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P3;
using Pelvazo.Time;

namespace ObmeDor.UI.Resources.Serialization
{
    public class DataSourceOAuthTokensResourceUpgraderProvider
    {
        /// <summary>
        /// A caller that stops enumerating early creates only the steps yielded up to that point.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders
        {
            get
            {
                // Only this first step takes a clock, and a new clock is made on each enumeration.
                yield return new CompressedJObjectUpgraderAdapter(new FromV2019P1AddAuthorizedTimeUpgrader(new Clock()));
                yield return new CompressedJObjectUpgraderAdapter(new FromV2019P2AddLastAuthorizedOAuthSettings());
                yield return new CompressedJObjectUpgraderAdapter(new FromV2019P3EncryptTokensUpgrader());
                yield return new CompressedJObjectUpgraderAdapter(new FromV2021P1ConvertToMultiTokens());
                yield return new CompressedJObjectUpgraderAdapter(new FromV2021P2FixMultiTokenProperty());
            }
        }
    }
}
