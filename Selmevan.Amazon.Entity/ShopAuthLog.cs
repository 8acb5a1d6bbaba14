/*
 * Logs one authorization change for a shop; Content and OperationUser are nullable reference
 * types, so either may be absent.
 */
using System;

namespace Selmevan.Amazon.Entity
{
    public class ShopAuthLog
    {
        public int Id { get; set; }

        public int ShopId { get; set; }

        public string? Content { get; set; }

        public string? OperationUser { get; set; }

        public DateTime OperationDate { get; set; }
    }
}
