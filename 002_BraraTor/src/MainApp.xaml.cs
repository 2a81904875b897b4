/*
 * Sets up the application: the controller is initialised, the HTML template is chosen, and the
 * push token and platform name are read. Run creates each BaseActionsModel class in the assembly,
 * queues their action preloads on the main thread, checks capabilities, then starts the controller
 * through RunQueueProcess.
 */
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Localization;
using BraraTor.UI.Pages;
using Plugin.FirebasePushNotification;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace BraraTor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainApp : Application
    {
        public MainApp()
        {
            InitializeComponent();
            
            // AppController.Initialize must run before ControllerInstance is read below.
            AppController.Initialize();
            // The controller's template is used when present; otherwise the embedded resource
            // template is loaded.
            if (AppController.ControllerInstance.HtmlTemplate != null) {

                HtmlDocument = AppController.ControllerInstance.HtmlTemplate;

            } else {
                HtmlDocument = ResourceLoader.ReadResourceText("BraraTor.htmlTemplate.xhtml");
                
            }

            // From DataBindStore
            var pushService = DependencyService.Get<IFirebasePushNotification>();
            string id = pushService.Token;
            string os = "unknown";
            // The platform name is "iOS" or "android" on those platforms and the raw
            // RuntimePlatform value elsewhere. The token and the name are only kept in locals
            // here.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    os = "iOS";
                    break;
                case Device.Android:
                    os = "android";
                    break;
                default:
                    os = Device.RuntimePlatform;
                    break;
            }
        }

        private async Task Run()
        {
            // Each class in the executing assembly that is assignable to BaseActionsModel is
            // instantiated through its parameterless constructor.
            var coreActions = (from type in Assembly.GetExecutingAssembly().GetTypes()
                               where type.IsClass && typeof(BaseActionsModel).IsAssignableFrom(type)
                               select (BaseActionsModel)Activator.CreateInstance(type)).ToArray();

            foreach (var actions in coreActions) {
                // Each preload is queued onto the main thread and not awaited, so Run moves on to
                // the capability check and the controller start before the preloads finish. A
                // preload exception is rethrown inside that dispatched callback.
                Dispatcher.BeginInvokeOnMainThread(async () => {
                    try {
                        await actions.Manager.PreloadActions(actions);
                    } catch (Exception ex) {
                            var innerException = ex.InnerException;
                        throw ex;
                    }
                });
            }
            CheckForCapabilities();
            await RunQueueProcess();

        }

        public async Task RunQueueProcess()
        {
            // Start's result is held in a local and not used further.
            bool firstTimeAccess = await AppController.ControllerInstance.Start();
        }

        void CheckForCapabilities()
        {
        }

    }

}
