/*
 * Holds one Amazon service endpoint record: a selling area with its AWS region and base URL, an
 * enable flag, and who last changed it and when.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 亚马逊服务端点
    /// </summary>
    public class AmazonEndpoint
    {
        public int EndpointId { get; set; }
        public string SellingArea { get; set; }
        public string AWSArea { get; set; }
        public string EndpointUrl { get; set; }
        public bool IsEnable { get; set; }
        public string OperationUser { get; set; }
        public DateTime OperationDate { get; set; }
    }
}
