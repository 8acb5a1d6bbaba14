// Stand-in for the Selling Partner API's request signer library (namespace Amazon.SellingPartnerAPIAA),
// which no package registry serves. It holds only the members the project calls:
// AWSAuthenticationCredentials { AccessKeyId, SecretKey, Region } and
// new AWSSigV4Signer(credentials).Sign(IRestRequest request, string host).
// Sign really signs the RestSharp 106 request with AWS Signature Version 4 (service "execute-api"),
// as AWS documents the algorithm: it adds the x-amz-date and Authorization headers.
// IDateHelper and RateLimitConfiguration of this namespace live in the project itself (Selmevan.Amazon.Service.RespApi).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RestSharp;

namespace Amazon.SellingPartnerAPIAA
{
    public class AWSAuthenticationCredentials
    {
        public string AccessKeyId { get; set; }

        public string SecretKey { get; set; }

        public string Region { get; set; }
    }

    public class AWSSigV4Signer
    {
        internal const string ServiceName = "execute-api";
        internal const string Algorithm = "AWS4-HMAC-SHA256";
        internal const string SignedHeaders = "host;x-amz-date";

        private readonly AWSAuthenticationCredentials awsCredentials;

        public AWSSigV4Signer(AWSAuthenticationCredentials awsAuthenticationCredentials)
        {
            awsCredentials = awsAuthenticationCredentials ?? throw new ArgumentNullException(nameof(awsAuthenticationCredentials));
        }

        /// <summary>
        /// Signs the request for the given host. Every header, query parameter and body must already
        /// be on the request: the signature covers them.
        /// </summary>
        public IRestRequest Sign(IRestRequest request, string host)
        {
            return Sign(request, host, DateTime.UtcNow, ServiceName);
        }

        internal IRestRequest Sign(IRestRequest request, string host, DateTime utcNow, string service)
        {
            string amzDate = utcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            string dateStamp = utcNow.ToString("yyyyMMdd");

            request.Parameters.RemoveAll(p => p.Type == ParameterType.HttpHeader
                && (string.Equals(p.Name, "x-amz-date", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(p.Name, "Authorization", StringComparison.OrdinalIgnoreCase)));
            request.AddHeader("x-amz-date", amzDate);

            string canonicalRequest = CreateCanonicalRequest(request, host, amzDate);
            string scope = dateStamp + "/" + awsCredentials.Region + "/" + service + "/aws4_request";
            string stringToSign = Algorithm + "\n" + amzDate + "\n" + scope + "\n" + Hex(Sha256(Encoding.UTF8.GetBytes(canonicalRequest)));

            byte[] signingKey = HmacSha256(Encoding.UTF8.GetBytes("AWS4" + awsCredentials.SecretKey), dateStamp);
            signingKey = HmacSha256(signingKey, awsCredentials.Region);
            signingKey = HmacSha256(signingKey, service);
            signingKey = HmacSha256(signingKey, "aws4_request");
            string signature = Hex(HmacSha256(signingKey, stringToSign));

            request.AddHeader("Authorization", Algorithm + " Credential=" + awsCredentials.AccessKeyId + "/" + scope
                + ", SignedHeaders=" + SignedHeaders + ", Signature=" + signature);
            return request;
        }

        internal static string CreateCanonicalRequest(IRestRequest request, string host, string amzDate)
        {
            var builder = new StringBuilder();
            builder.Append(request.Method.ToString().ToUpperInvariant()).Append('\n');
            builder.Append(CanonicalPath(request)).Append('\n');
            builder.Append(CanonicalQuery(request)).Append('\n');
            builder.Append("host:").Append(host.Trim().ToLowerInvariant()).Append('\n');
            builder.Append("x-amz-date:").Append(amzDate).Append('\n');
            builder.Append('\n');
            builder.Append(SignedHeaders).Append('\n');
            builder.Append(Hex(Sha256(Body(request))));
            return builder.ToString();
        }

        /// <summary>
        /// The resource path with its URL segments filled in; each segment URI-encoded (once more
        /// than it is sent, as SigV4 asks for every service but S3).
        /// </summary>
        private static string CanonicalPath(IRestRequest request)
        {
            string path = request.Resource ?? "";
            foreach (var segment in request.Parameters.Where(p => p.Type == ParameterType.UrlSegment))
            {
                path = path.Replace("{" + segment.Name + "}", Convert.ToString(segment.Value));
            }
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            if (!path.StartsWith("/"))
            {
                path = "/" + path;
            }
            var segments = path.Split('/')
                .Select(s => Uri.EscapeDataString(Uri.EscapeDataString(Uri.UnescapeDataString(s))));
            return string.Join("/", segments);
        }

        /// <summary>
        /// Query parameters as name=value, both URI-encoded, sorted by name then value.
        /// </summary>
        private static string CanonicalQuery(IRestRequest request)
        {
            bool getOrPostInQuery = request.Method != Method.POST && request.Method != Method.PUT && request.Method != Method.PATCH;
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (var p in request.Parameters)
            {
                if (p.Type == ParameterType.QueryString || p.Type == ParameterType.QueryStringWithoutEncode
                    || (p.Type == ParameterType.GetOrPost && getOrPostInQuery))
                {
                    string value = p.Value == null ? "" : Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (p.Type == ParameterType.QueryStringWithoutEncode)
                    {
                        value = Uri.UnescapeDataString(value);
                    }
                    pairs.Add(new KeyValuePair<string, string>(Uri.EscapeDataString(p.Name), Uri.EscapeDataString(value)));
                }
            }
            return string.Join("&", pairs
                .OrderBy(kv => kv.Key, StringComparer.Ordinal)
                .ThenBy(kv => kv.Value, StringComparer.Ordinal)
                .Select(kv => kv.Key + "=" + kv.Value));
        }

        /// <summary>
        /// The bytes RestSharp sends as the body: a string or byte array as it is, any other object
        /// through the request's JSON serializer (RestSharp's own when the request sets none); no
        /// body is the empty payload.
        /// </summary>
        private static byte[] Body(IRestRequest request)
        {
            var body = request.Parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody);
            if (body == null || body.Value == null)
            {
                return new byte[0];
            }
            if (body.Value is byte[] bytes)
            {
                return bytes;
            }
            if (body.Value is string text)
            {
                return Encoding.UTF8.GetBytes(text);
            }
            var serializer = request.JsonSerializer ?? new RestSharp.Serialization.Json.JsonSerializer();
            return Encoding.UTF8.GetBytes(serializer.Serialize(body.Value));
        }

        private static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        private static byte[] HmacSha256(byte[] key, string data)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
            }
        }

        private static string Hex(byte[] data)
        {
            return Convert.ToHexString(data).ToLowerInvariant();
        }
    }
}
