using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources.OAuth;

namespace ObmeDor.UI.Models.DataSource
{
    /// <summary>
    /// View model for a OAuth user, though we hide their access and refresh tokens
    /// </summary>
    [UsedInTypeScript]
    public class DataSourceOAuthUserViewModel
    {
        UserAuthorizedTokens authorizedTokens;

        public DataSourceOAuthUserViewModel(UserAuthorizedTokens authorizedTokens)
        {
            this.authorizedTokens = authorizedTokens;
        }

        [CanBeNull]
        public string DisplayName
        {
            get
            {
                // Null when the tokens record no authorising user, so the view can show the token
                // without a name.
                return authorizedTokens.User.Select(u => u.DisplayName).OrNull();
            }
        }

        /// <summary>
        /// Converted to a UTC DateTime so the serialised value carries no local offset.
        /// </summary>
        public DateTime AuthorizedTime => authorizedTokens.AuthorizedTime.ToDateTimeUtc();
    }
}
