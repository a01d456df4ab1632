/*
 * Holds one to-do item as a Java.Lang.Object, so it can pass through Java-bound APIs as an item,
 * and converts it to and from the SystemTaskTodo proxy type. Lists are converted inbound, and
 * single items outbound. Both directions copy the same twelve properties into a newly built
 * object.
 */
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class SystemTask : Java.Lang.Object
    {
        public int DivisionID { get; set; }

        public Guid? UserID { get; set; }

        public int TaskType { get; set; }

        public DateTimeOffset? DueDate { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string ActionURL { get; set; }

        public string ActionText { get; set; }

        public bool IsUserTask { get; set; }

        public int? UserTaskID { get; set; }

        /// <summary>
        /// Completed is the value SystemTaskGroupDescriptor groups by and
        /// SystemTaskSortGroupDescriptor orders by.
        /// </summary>
        public bool Completed { get; set; }

        public DateTimeOffset? CompleteDate { get; set; }

        /// <summary>
        /// Builds one SystemTask per proxy item, in input order. An empty list gives an empty list,
        /// and the input must be non-null because foreach runs on it directly.
        /// </summary>
        public static List<SystemTask> FromSwagToJavaObj(List<SystemTaskTodo> swagTask)
        {
            var task = new List<SystemTask>();

            foreach (var sysTask in swagTask)
            {
                var t = new SystemTask();

                t.Description = sysTask.Description;
                t.DivisionID = sysTask.DivisionID;
                t.UserID = sysTask.UserID;
                t.TaskType = sysTask.TaskType;
                t.DueDate = sysTask.DueDate;
                t.Title = sysTask.Title;
                t.ActionURL = sysTask.ActionURL;
                t.ActionText = sysTask.ActionText;
                t.IsUserTask = sysTask.IsUserTask;
                t.UserTaskID = sysTask.UserTaskID;
                t.Completed = sysTask.Completed;
                t.CompleteDate = sysTask.CompleteDate;


                task.Add(t);
            }

            return task;
        }

        public static SystemTaskTodo FromJavaObjToSwag(SystemTask javaTask)
        {
            var swagTask = new SystemTaskTodo();

            swagTask.Description = javaTask.Description;
            swagTask.DivisionID = javaTask.DivisionID;
            swagTask.UserID = javaTask.UserID;
            swagTask.TaskType = javaTask.TaskType;
            // ?.DateTime keeps a missing date null; otherwise the clock time is sent and the
            // offset dropped, so 09:00 +02:00 becomes 09:00 with no zone. CompleteDate below is
            // handled the same way.
            swagTask.DueDate = javaTask.DueDate?.DateTime;
            swagTask.Title = javaTask.Title;
            swagTask.ActionURL = javaTask.ActionURL;
            swagTask.ActionText = javaTask.ActionText;
            swagTask.IsUserTask = javaTask.IsUserTask;
            swagTask.UserTaskID = javaTask.UserTaskID;
            swagTask.Completed = javaTask.Completed;
            swagTask.CompleteDate = javaTask.CompleteDate?.DateTime;

            return swagTask;
        }
    }
}
