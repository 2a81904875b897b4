using System.Collections.ObjectModel;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Notification action; its triggers are always created as NotificationTriggerDO.
    /// </summary>
    public class NotificationActionDO : ActionDO
    {
        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public NotificationActionDO()
        {

        }

        public NotificationActionDO(BraraTor.MMPServiceClient.Action action) : base(action)
        {
            // action.triggers is enumerated without a null check, so the server must send a list,
            // even an empty one.
            this.Triggers = new ObservableCollection<TriggerDO>();
            foreach (var t in action.triggers)
            {
                this.Triggers.Add(new NotificationTriggerDO(t));
            }
        }
    }
}
