/*
 * Holds two log service properties that stay null until assigned, and an MQTaskService that each
 * new instance creates itself.
 */
using System.Threading.Tasks;
using Selmevan.Amazon.Services;

namespace Selmevan.Amazon.Task
{
    public class TaskBase
    {
        public IDatabaseLogService DatabaseLogService { get; set; }
        public IFileLogService FileLogService { get; set; }
        public MQTaskService MQTaskService { get; set; }

        public TaskBase() 
        {
            MQTaskService = new MQTaskService();
        }
    }
}
