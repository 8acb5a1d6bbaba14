using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.AmazonApi
{
    /// <summary>
    /// 错误详情
    /// </summary>
    public class ErrorResponse
    {
        /// <summary>
        /// 错误信息
        /// </summary>
        public List<Error> errors { get; set; }
        /// <summary>
        /// Starts with an empty list so that code reading a response with no errors can loop over
        /// it without a null check.
        /// </summary>
        public ErrorResponse()
        {
            // If a deserializer replaces this list with null for a JSON null, callers still have
            // to handle null.
            errors = new List<Error>();
        }
    }
    /// <summary>
    /// 错误详情
    /// </summary>
    public class Error
    {
        /// <summary>
        /// 亚马逊Api 对应的code
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 错误描述
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 异常详情
        /// </summary>
        public string details { get; set; }
    }
}
