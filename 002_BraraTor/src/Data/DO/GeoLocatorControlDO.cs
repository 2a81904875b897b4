/*
 * Describes a location control with refresh and map buttons and latitude and longitude text boxes,
 * and renders it as a MiracleGeoLocator. The service-model constructor creates a child DO for each
 * part that is present and keeps the button IDs, since SQLite [Ignore]s the child DOs. Rendering
 * renders the parts and calls ProcessControl. It then starts the location lookup only for a new,
 * editable form and disables the buttons on read-only pages.
 */
using BraraTor.UI.Controls;
using BraraTor.Data.Bindings;
using Xamarin.Forms;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using BraraTor.BL;
using BraraTor.UI.Utils;

namespace BraraTor.Data.DO
{
    public class GeoLocatorControlDO : ControlDO
    {
        /// <summary>
        /// Stays 0 when the definition has no refresh button.
        /// </summary>
        public int RefreshButtonID { get; set; }

        public int MapButtonID { get; set; }

        public string ButtonPosition { get; set; }

        [Ignore]
        public ButtonControlDO RefreshButtonControlDO { get; set; }

        [Ignore]
        public ButtonControlDO MapButtonControlDO { get; set; }

        [Ignore]
        public TextBoxControlDO LatitudeTextboxControlDO { get; set; }

        [Ignore]
        public TextBoxControlDO LongitudeTextboxControlDO { get; set; }

        /// <summary>
        /// Hides the base Enabled so the refresh and map buttons follow the control's state. The
        /// change reaches the buttons only through a GeoLocatorControlDO reference, since the base
        /// setter is not overridden.
        /// </summary>
        public new bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                if (RefreshButtonControlDO != null)
                {
                    RefreshButtonControlDO.Enabled = value;
                }
                if (MapButtonControlDO != null)
                {
                    MapButtonControlDO.Enabled = value;
                }
            }
        }

        public GeoLocatorControlDO()
        {
        }

        /// <summary>
        /// A missing part leaves its DO null and, for buttons, its ID at 0.
        /// </summary>
        public GeoLocatorControlDO(LocationControl locationControl) : base(locationControl)
        {
            ButtonPosition = locationControl.buttonPosition;

            if (locationControl.refreshButton != null)
            {
                RefreshButtonControlDO = new ButtonControlDO(locationControl.refreshButton);
                RefreshButtonID = locationControl.refreshButton.ID;
            }

            if (locationControl.mapButton != null)
            {
                MapButtonControlDO = new ButtonControlDO(locationControl.mapButton);
                MapButtonID = locationControl.mapButton.ID;
            }

            if (locationControl.latitudeTextbox != null)
            {
                LatitudeTextboxControlDO = new TextBoxControlDO(locationControl.latitudeTextbox);
            }
            if (locationControl.longitudeTextbox != null)
            {
                LongitudeTextboxControlDO = new TextBoxControlDO(locationControl.longitudeTextbox);
            }
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleGeoLocator geoLocator = new MiracleGeoLocator();

            // Any exception while rendering the refresh button is swallowed. RefreshButton is then
            // left unset and the rest of the control still renders.
            try
            {
                if (this.RefreshButtonControlDO != null)
                {
                    geoLocator.RefreshButton = (MiracleButton)RefreshButtonControlDO.RenderView(metaData, context);
                }
            }
            catch
            {

            }
            // The map button and either text box may be missing from the definition and are then
            // left unset.
            geoLocator.MapButton = (MiracleButton)MapButtonControlDO?.RenderView(metaData, context);
            geoLocator.ButtonPosition = this.ButtonPosition;

            geoLocator.LatitudeTextbox = (MiracleEntry)LatitudeTextboxControlDO?.RenderView(metaData, context);
            geoLocator.LongitudeTextbox = (MiracleEntry)LongitudeTextboxControlDO?.RenderView(metaData, context);

            // ProcessControl runs once all parts and the button position are assigned, before
            // padding and the location start-up.
            geoLocator.ProcessControl();
            geoLocator.Padding = GetThickness(Padding);

            // The lookup starts only when there is no existing submission and the page is
            // editable, so viewing a saved submission or a read-only page does not trigger it.
            if (context.SubmissionDO == null && !context.ReadOnly)
            {
                geoLocator.initGeoLocator();
            }
            if (context.ReadOnly)
            {
                // Read-only mode disables both buttons; either may be unset above.
                if (geoLocator.RefreshButton != null)
                {
                    geoLocator.RefreshButton.IsEnabled = false;
                }
                if (geoLocator.MapButton != null)
                {
                    geoLocator.MapButton.IsEnabled = false;
                }
            }

            return new ViewRendereResult() { View = geoLocator };
        }

        public override void OnDestroy(View view, PageContext context)
        {
            base.OnDestroy(view, context);
        }
    }
}
