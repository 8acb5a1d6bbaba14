/*
 * Declares two log stores, one saving OperationsLogs records and one saving TaskProcessLog
 * records; each can also delete records by a date.
 */
using System;
using Selmevan.Amazon.Entity;

namespace Selmevan.Amazon.Services
{
    /// <summary>
    /// 操作日志服务
    /// </summary>
    public interface IDatabaseLogService
    {
        bool Save(OperationsLogs model);

        void DelLog(DateTime dateTime);
    }

    /// <summary>
    /// 任务日志服务
    /// </summary>
    public interface IFileLogService
    {
        void Save(TaskProcessLog model);

        void Del(DateTime dateTime);
    }
}
