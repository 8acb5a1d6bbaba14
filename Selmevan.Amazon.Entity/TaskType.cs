/*
 * Holds a task type row with an ID, a name and an enable flag.
 */
namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 此类名称定义为TaskType与系统中的TaskType类型冲突!
    /// 该类对应的数据库不能随便乱修改TaskName名称,被代码所使用
    /// </summary>
    public class TaskType
    {
        public int Id { get; set; }

        public string TaskName { get; set; }

        public bool IsEnable { get; set; }
    }
}
