/*
 * Logs a task run by shop name, task name and parameter text, with a long Id and base fields from
 * BaseEntity.
 */
namespace Selmevan.Amazon.Entity
{
    public class TaskProcessLog : BaseEntity
    {
        public long Id { get; set; }
        public string ShopName { get; set; }
        public string TaskName { get; set; }
        public string TaskParam { get; set; }
    }
}
