/*
 * Publishing tasks to the message queue: Publish has the subclass's GetData fill MQTaskInfoList,
 * sends that list through MQTaskService with "/", then runs the Update hook.
 */
using System.Collections.Generic;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Services;
using Selmevan.Amazon.Services.Publisher;
using Selmevan.Amazon.Task;

namespace Selmevan.Amazon.Task.PublisherBase
{

    public abstract class TaskPublishBase : TaskBase
    {
        public TaskPublishBase()
        {
            // Starts as an empty list, so Publish still passes a non-null list if GetData adds
            // nothing.
            MQTaskInfoList = new List<MQTaskInfo>();
            localTaskService =   new LocalTaskService();
        }

        /// <summary>
        /// 待发布的任务
        /// </summary>
        public List<MQTaskInfo> MQTaskInfoList { get; set; }

        protected LocalTaskService localTaskService;

        /// <summary>
        /// 获取待发布的任务,填入MQTaskInfoList
        /// </summary>
        protected abstract void GetData();

        /// <summary>
        /// 获取数据并发布任务
        /// </summary>
        /// <returns></returns>
        public bool Publish()
        {
            GetData();
            MQTaskService.AddTaskInfoToMQ(MQTaskInfoList, "/");
            // Runs only after the queue call returns, so subclass updates follow sending.
            Update();
            // Returns true whenever the three calls complete without throwing.
            return true;
        }

        /// <summary>
        /// 任务发布后修改任务信息
        /// </summary>
        protected virtual void Update()
        {
            
        }
        
    }
}
