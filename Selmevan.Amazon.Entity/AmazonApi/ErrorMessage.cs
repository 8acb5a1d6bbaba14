/*
 * One static list, created once and shared by every caller, holding two fixed message texts.
 */
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.AmazonApi
{
    public class ErrorMessage
    {
        /// <summary>
        /// 停止调用的警告消息 API
        /// </summary>
        public static List<string> Messages = new List<string>() { "Access to requested resource is denied.", "You exceeded your quota for the requested resource" };
    }
}
