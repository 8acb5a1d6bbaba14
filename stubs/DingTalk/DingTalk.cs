// Stand-in for the DingTalk SDK (DingTalk.Api): a plain replacement with only the members that
// AppsettingsHelper.DingTalkHelper calls. It sends nothing over the network: a token request is
// answered from the app key and secret it is given, and each work message is recorded in
// DefaultDingTalkClient.SentMessages and answered "ok".
using System;
using System.Collections.Generic;
using DingTalk.Api.Request;
using DingTalk.Api.Response;

namespace DingTalk.Api
{
    public interface IDingTalkClient
    {
        OapiGettokenResponse Execute(OapiGettokenRequest request);
        OapiMessageCorpconversationAsyncsendV2Response Execute(OapiMessageCorpconversationAsyncsendV2Request request, string session);
    }

    public class DefaultDingTalkClient : IDingTalkClient
    {
        /// <summary>Work messages taken by the stand-in, in the order they were sent.</summary>
        public static readonly List<OapiMessageCorpconversationAsyncsendV2Request> SentMessages = new List<OapiMessageCorpconversationAsyncsendV2Request>();

        public DefaultDingTalkClient(string serverUrl) { }

        public OapiGettokenResponse Execute(OapiGettokenRequest request)
        {
            if (string.IsNullOrEmpty(request.Appkey) || string.IsNullOrEmpty(request.Appsecret))
                return new OapiGettokenResponse { Errmsg = "invalid appkey" };
            return new OapiGettokenResponse { Errmsg = "ok", AccessToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) };
        }

        public OapiMessageCorpconversationAsyncsendV2Response Execute(OapiMessageCorpconversationAsyncsendV2Request request, string session)
        {
            if (string.IsNullOrEmpty(session))
                return new OapiMessageCorpconversationAsyncsendV2Response { Errmsg = "不合法的access_token" };
            lock (SentMessages) SentMessages.Add(request);
            return new OapiMessageCorpconversationAsyncsendV2Response { Errmsg = "ok" };
        }
    }
}

namespace DingTalk.Api.Request
{
    public class OapiGettokenRequest
    {
        public string Appkey { get; set; }
        public string Appsecret { get; set; }
        public string HttpMethod { get; private set; } = "POST";
        public void SetHttpMethod(string method) { HttpMethod = method; }
    }

    public class OapiMessageCorpconversationAsyncsendV2Request
    {
        public long? AgentId { get; set; }
        public string UseridList { get; set; }
        public bool? ToAllUser { get; set; }
        public MsgDomain Msg_ { get; set; }

        public class MsgDomain
        {
            public string Msgtype { get; set; }
            public TextDomain Text { get; set; }
        }

        public class TextDomain
        {
            public string Content { get; set; }
        }
    }
}

namespace DingTalk.Api.Response
{
    public class OapiGettokenResponse
    {
        public string Errmsg { get; set; }
        public string AccessToken { get; set; }
    }

    public class OapiMessageCorpconversationAsyncsendV2Response
    {
        public string Errmsg { get; set; }
    }
}
