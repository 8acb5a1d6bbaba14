/*
 * Numbers the kinds of operation log entry, with explicit values starting at 1.
 */
namespace Selmevan.Amazon.Entity.Enums
{
    /// <summary>
    /// 操作日志类型(OperationsLogs.Type)
    /// </summary>
    public enum LogType
    {
        采集信息 = 1,
        BackstageLog = 2
    }
}
