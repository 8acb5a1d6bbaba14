/*
 * Posts a content string, wrapped with Data_Type "Amazon", to an ERP endpoint and returns the
 * reply as text, or the exception text when any step fails.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace AppsettingsHelper
{
    public class ErpApi
    {


        /// <summary>
        /// Erp更新亚马逊异形码映射
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string SetIrregularMapping(string content)
        {
            try
            {
                // The URL is the ERP base address plus a path read from
                // Servers:SetIrregularMapping, and both come from SystemConfig.
                string Url = SystemConfig.ErpUrl + SystemConfig.SetIrregularMapping;

                var param = JsonConvert.SerializeObject(new
                {
                    Data_Type = "Amazon",
                    param = content,
                });

                using (var httpclient = new HttpClient())
                {
                    var httpContent = new StringContent(param, Encoding.UTF8, "application/json");
                    httpclient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "<ERP_API_TOKEN>");
                    // .Result blocks the calling thread until the reply arrives.
                    var result = httpclient.PostAsync(Url, httpContent).Result;
                    var resultString = result.Content.ReadAsStringAsync().Result;
                    // Parsing and then calling ToString reformats the JSON reply; a body that is
                    // not JSON throws and lands in the catch.
                    return (JsonConvert.DeserializeObject(resultString)).ToString();
                }
            }
            catch (Exception e)
            {
                // Failures come back as a string, not an exception, so callers have to inspect the
                // text.
                return e.Message + e.StackTrace;
            }

        }
    }
}
