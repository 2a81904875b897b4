/*
 * Builds one metadata page of seven controls, turns it into a Xamarin.Forms page through
 * UIProcessor, then tests the rendered views, required-field validation and click routing. The
 * constructor runs before each test: it initialises Forms, registers a dialog service that does
 * nothing and sets a logged-in user. The user's first name is what the customer box's binding
 * reads. Tests reach controls by identifier through the page's PageContext and treat ProcessPage's
 * awaited result as the page under test.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;
using XLabs.Ioc;
using Xunit;

namespace BraraTor.Tests.UI
{
    /// <summary>
    /// A form page of metadata shown through UIProcessor.ProcessPage, on the Android stand-in's
    /// Xamarin.Forms platform.
    /// </summary>
    public class DynamicPageTests
    {
        readonly MiracleDynamicContentPage page;
        readonly PageContext context;

        public DynamicPageTests()
        {
            Forms.Init(new Android.App.Application(), null);
            var services = new SimpleContainer();
            services.Register<IDialogs>(new NoDialogs());
            // The processor resolves IDialogs through this resolver, so it must be set before
            // ProcessPage runs.
            Resolver.SetResolver(services.GetResolver());
            DataContext.GetInstance().SetLogin(new LoginUserDO { FirstName = "Ada" });

            var pageDO = new PageDO
            {
                PageID = 10,
                PageTitle = "Visit",
                PageLayouts = new List<PageLayoutDO>
                {
                    new PageLayoutDO
                    {
                        // Each control gets a distinct ID and Identifier, and Controls.Keys is
                        // expected to list them in this order.
                        PageControls = new List<ControlDO>
                        {
                            Control(new LabelControlDO { Text = "Visit report" }, 1, "lblTitle"),
                            Control(new TextBoxControlDO(), 2, "txtCustomer", binding: new BindingDO { ApplicableAttribute = "Text", Value = "Login.FirstName" }),
                            Control(new TextBoxControlDO(), 3, "txtNotes", required: true),
                            Control(new ButtonControlDO { Text = "Save" }, 4, "btnSave", action: new ActionDO { ID = 40, ActionName = "Save", ActionType = "click", Triggers = new ObservableCollection<TriggerDO>() }),
                            Control(new LabelControlDO { Text = "Notes", FontName = "Arial", FontStyle = "" }, 5, "lblNotes"),
                            Control(new StepperControlDO { Minimum = 150, Maximum = 300, Value = 200, Increment = 10 }, 6, "stpVisitors"),
                            Control(new GeoLocatorControlDO { LatitudeTextboxControlDO = (TextBoxControlDO)Control(new TextBoxControlDO(), 8, "txtLatitude") }, 7, "geoSite")
                        }
                    }
                }
            };
            var appPage = new ContentPageDO { AppID = 1, AppPageID = 5, Page = pageDO };
            // Blocks on the processing task with .Result, so each test starts from a fully built
            // page.
            page = (MiracleDynamicContentPage)new UIProcessor(TaskScheduler.Default).ProcessPage(new AppMetaDataDO(), appPage, null).Result;
            context = page.PageContext;
        }

        /// <summary>
        /// The loader the processor hides once the page is shown; nothing here shows dialogs.
        /// </summary>
        class NoDialogs : IDialogs
        {
            public void ShowLoader(string title, string message, float progress) { }
            public void HideLoader() { }
            public void UpdateLoader(string title, string message, float progress) { }
            public Task<bool> Prompt(string title, string message, string buttonText) => Task.FromResult(false);
            public Task<bool> Confirm(string title, string message, string positiveButtonText, string negativeButtonText) => Task.FromResult(false);
            public Task<bool> ShowDialog(View view, System.Func<string, Task<bool>> OKHandler, System.Func<string, Task<bool>> CancelHandler, string title, string positiveButtonText, string negativeButtonText) => Task.FromResult(false);
        }

        /// <summary>
        /// Sets the fields every control needs and gives empty Bindings and Actions lists rather
        /// than null when none are passed.
        /// </summary>
        static ControlDO Control(ControlDO control, int id, string identifier, bool required = false, BindingDO binding = null, ActionDO action = null)
        {
            control.ID = id;
            control.Identifier = identifier;
            control.Visible = true;
            control.Enabled = true;
            control.Required = required;
            control.Bindings = binding == null ? new List<BindingDO>() : new List<BindingDO> { binding };
            control.Actions = action == null ? new List<ActionDO>() : new List<ActionDO> { action };
            return control;
        }

        [Fact]
        public void ControlsRenderAsViewsWithTheirIdentifiersAndBoundValues()
        {
            Assert.Equal(new[] { "lblTitle", "txtCustomer", "txtNotes", "btnSave", "lblNotes", "stpVisitors", "geoSite" }, context.Controls.Keys);
            Assert.All(context.Controls, c => Assert.Equal(c.Key, c.Value.AutomationId));
            Assert.Equal("Visit report", ((MiracleLabel)context.Controls["lblTitle"]).Text);
            Assert.Equal("Ada", ((MiracleEntry)context.Controls["txtCustomer"]).Text);
            Assert.Equal("Save", ((MiracleButton)context.Controls["btnSave"]).Text);
            // a location without a map button or longitude box has no value
            var geo = (MiracleGeoLocator)context.Controls["geoSite"];
            geo.SetValue("51.5,-0.1");
            Assert.Null(geo.GetValue());
            Assert.Equal("Visit", page.Title);
        }

        [Fact]
        public void AnEmptyRequiredFieldFailsValidationAndIsMarked()
        {
            var notes = (MiracleEntry)context.Controls["txtNotes"];

            // A non-null result means validation failed; txtNotes is required and empty, while
            // txtCustomer has no required flag and holds "Ada".
            Assert.NotNull(AppController.GetInstance().ValidateControls(context));
            Assert.True(notes.IsValidationFailed);
            Assert.Equal("*", notes.ValidationErrorIndicator);
            Assert.False(((MiracleEntry)context.Controls["txtCustomer"]).IsValidationFailed);

            // The failure flag is cleared by hand before revalidating, so the last assertion
            // checks that a passing validation does not set it again.
            notes.IsValidationFailed = false;
            notes.Text = "Met the customer";
            Assert.Null(AppController.GetInstance().ValidateControls(context));
            Assert.False(notes.IsValidationFailed);
        }

        [Fact]
        public async Task AButtonClickReachesTheActionHandlerOnlyWhileThePageIsShown()
        {
            var actions = new List<ActionArgs>();
            page.UIAction += args => { actions.Add(args); return Task.CompletedTask; };
            var button = (MiracleButton)context.Controls["btnSave"];

            // Of three clicks only the middle one, between SendAppearing and SendDisappearing,
            // should reach UIAction.
            button.PerformClick();
            page.SendAppearing();
            button.PerformClick();
            page.SendDisappearing();
            button.PerformClick();
            // Lets any continuation started by the clicks run before the recorded actions are
            // checked.
            await Task.Yield();

            var clicked = Assert.Single(actions);
            // 40 is the ID given to the Save button's ActionDO, so the event carries that action
            // and the clicked control.
            Assert.Equal(40, clicked.Action.ID);
            Assert.Same(button, clicked.UIControl);
            Assert.Same(context, clicked.PageContext);
        }
    }
}
