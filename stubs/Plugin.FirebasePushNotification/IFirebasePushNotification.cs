// Stands in for Plugin.FirebasePushNotification: the service a platform registers; it has a token only once one is given.
namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        string Token { get; }
    }
}
