using System.Collections.ObjectModel;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of an action of a page or control. ActionType names the event that starts it
    /// ("click", "select", "completed"...); the triggers run in TriggerOrder.
    /// </summary>
    public class ActionDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int ActionID { get; set; }
        public int AppID { get; set; }
        public int PageID { get; set; }
        public int PageControlID { get; set; }
        public string ActionName { get; set; }
        public string ActionType { get; set; }

        /// <summary>
        /// Not stored with the action; triggers are rows of their own.
        /// </summary>
        [Ignore]
        public ObservableCollection<TriggerDO> Triggers { get; set; }

        public ActionDO()
        {
        }

        public ActionDO(MMPServiceClient.Action action)
        {
            ID = action.ID;
            ActionID = action.actionID;
            AppID = action.appID;
            PageID = action.pageID;
            PageControlID = action.page_controlID;
            ActionName = action.actionName;
            ActionType = action.actionType;
            Triggers = new ObservableCollection<TriggerDO>();
            if (action.triggers != null)
            {
                foreach (var t in action.triggers)
                {
                    Triggers.Add(new TriggerDO(t));
                }
            }
        }
    }
}
