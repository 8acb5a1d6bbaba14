/*
 * Carriers for the OAuth token exchange, with lowercase snake-case property names so they match
 * the JSON keys by name without any attribute.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class AccessTokenViewData
    {
        public string access_token { get; set; }

        public string token_type { get; set; }

        /// <summary>
        /// Per the OAuth token response format, the lifetime is given in seconds.
        /// </summary>
        public int expires_in { get; set; }

        public string refresh_token { get; set; }
    }
    /// <summary>
    /// Fields returned on the authorization redirect, named after its query keys.
    /// </summary>
    public class Oauth
    {
        public string state { get; set; }
        public string selling_partner_id { get; set; }
        public string mws_auth_token { get; set; }
        public string spapi_oauth_code { get; set; }
    }
    /// <summary>
    /// Simple result with a numeric code and a message.
    /// </summary>
    public class AccessTokenRs
    {
        public int code { get; set; }
        public string msg { get; set; }
    }
}
