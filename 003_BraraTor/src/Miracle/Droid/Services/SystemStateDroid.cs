/*
 * Reports whether the screen is on, taking the interactive state from a power manager fetched once
 * when the object is created.
 */
namespace Miracle.Droid.Services
{
    using Android.App;
    using Android.OS;
    using Miracle.Services;

    public class SystemStateDroid : ISystemState
    {
        public bool IsScreenOn
        {
            get { return this.powerManager.IsInteractive; }
        }

        private readonly PowerManager powerManager = Application.Context.GetSystemService("power") as PowerManager;
    }
}
