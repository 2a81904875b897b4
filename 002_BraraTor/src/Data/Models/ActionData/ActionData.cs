
/*
 * Action payload models: a type string, with TaskActionData adding a task ID.
 */
namespace BraraTor.Data.Models.ActionData
{
    public class ActionData
    {
        public string type { get; set; }
    }
    public class TaskActionData : ActionData
    {
        public int taskID { get; set; }
    }
}
