/*
 * Sends DingTalk work notifications. GetToken fetches an access token using the app key and secret
 * from appsettings.json. SendWorkMessage asks for a fresh token on every send, then posts a text
 * message to the listed users. GetTimeStamp converts a local time to Unix milliseconds.
 */
using DingTalk.Api;
using DingTalk.Api.Request;
using DingTalk.Api.Response;
using System;
using System.Collections.Generic;

namespace AppsettingsHelper
{
    /// <summary>
    /// 钉钉通知;
    /// </summary>
    public static class DingTalkHelper
    {
        /// <summary>
        /// 获取钉钉Token;
        /// </summary>
        /// <returns></returns>
        public static string GetToken()
        {
            var url = "https://oapi.dingtalk.com/gettoken";
            IDingTalkClient client = new DefaultDingTalkClient(url);
            OapiGettokenRequest request = new OapiGettokenRequest();
            request.Appkey = Appsettings.Instance.GetByKey("DingAppkey");
            request.Appsecret = Appsettings.Instance.GetByKey("DingAppsecret");
            request.SetHttpMethod("GET");
            OapiGettokenResponse response = client.Execute(request);
            // Any reply other than exactly "ok" gives an empty string, and SendWorkMessage still
            // passes that on as the token.
            if (response.Errmsg == "ok")
            {
                return response.AccessToken;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 发送工作通知消息(使用钉钉应用ID);
        /// </summary>
        /// <param name="useridList"></param>
        /// <param name="textContent"></param>
        /// <returns></returns>
        public static bool SendWorkMessage(List<string> useridList, string textContent)
        {
            var url = "https://oapi.dingtalk.com/topapi/message/corpconversation/asyncsend_v2";
            IDingTalkClient client = new DefaultDingTalkClient(url);
            OapiMessageCorpconversationAsyncsendV2Request req = new OapiMessageCorpconversationAsyncsendV2Request();
            req.AgentId = 1398516738;
            // User ids are joined with commas, so ["a","b"] becomes "a,b" and an empty list gives
            // an empty string.
            req.UseridList = string.Join(",", useridList);
            req.ToAllUser = false;

            OapiMessageCorpconversationAsyncsendV2Request.MsgDomain msg = new OapiMessageCorpconversationAsyncsendV2Request.MsgDomain();
            msg.Msgtype = "text";
            msg.Text = new OapiMessageCorpconversationAsyncsendV2Request.TextDomain();
            msg.Text.Content = textContent;
            req.Msg_ = msg;

            // Each call fetches a new token first, so every message costs two HTTP requests.
            OapiMessageCorpconversationAsyncsendV2Response rsp = client.Execute(req, GetToken());

            // The result is true only when Errmsg is exactly "ok", and any error text is
            // discarded.
            if (rsp.Errmsg == "ok")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 时间转时间戳
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long GetTimeStamp(DateTime dateTime)
        {
            // dateStart is the Unix epoch expressed in local time, so a local dateTime gives
            // milliseconds since the epoch; at UTC+8, 1970-01-01 08:00:01 local gives 1000.
            DateTime dateStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            double ts = (dateTime - dateStart).TotalMilliseconds;
            // Rounds to the nearest whole millisecond before converting to long.
            return Convert.ToInt64(Math.Round(ts, 0));
        }
    }
}
