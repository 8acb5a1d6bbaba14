using Microsoft.EntityFrameworkCore.Infrastructure;
using Selmevan.Amazon.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Selmevan.Amazon.Services.Publisher
{
    public class LocalTaskService : BaseWebService
    {
        /// <summary>
        /// Only enabled task types are returned.
        /// </summary>
        public IList<TaskType> GetTaskTypeList()
        {
            var list = DbContext.TaskType.Where(x => x.IsEnable).ToList();
            return list;
        }


        /// <summary>
        /// Update marks the whole entity as modified, so every column is written from the passed
        /// object and missing values overwrite stored ones; always returns true.
        /// </summary>
        public bool UpdateTask(TaskInfo info)
        {
            DbContext.TaskInfo.Update(info);
            DbContext.SaveChanges();
            return true;
        }

    }
}
