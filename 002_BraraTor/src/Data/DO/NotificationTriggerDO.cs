namespace BraraTor.Data.DO
{
    /// <summary>
    /// Notification trigger; it adds nothing to TriggerDO beyond its type.
    /// </summary>
    public class NotificationTriggerDO : TriggerDO
    {

        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public NotificationTriggerDO()
        {

        }

        public NotificationTriggerDO(BraraTor.MMPServiceClient.Trigger trigger) : base(trigger)
        {

        }
    }
}
