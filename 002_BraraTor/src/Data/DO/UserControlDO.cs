/*
 * Models a user-picker control made of a search button and an autocomplete child, both built from
 * the service object and persisted only through their IDs. Enabled cascades to both children.
 * Rendering builds a MiracleUserControl, attaches the two rendered child views, applies the button
 * position and read-only state, and then lets the view process the page context.
 */
using BraraTor.UI.Controls;
using System;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class UserControlDO : ControlDO
    {
        public string Type { get; set; }
        public string ButtonPosition { get; set; }
        public int SearchButtonID { get; set; }
        public int AutoCompleteButtonID { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO SearchButtonControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public AutocompleteControlDO AutoCompleteControlDO { get; set; }
       
        /// <summary>
        /// Hidden with new, so the cascade to the button and autocomplete applies only when the
        /// property is set through a UserControlDO reference.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (this.SearchButtonControlDO != null)
                    this.SearchButtonControlDO.Enabled = value;
                if (this.AutoCompleteControlDO != null)
                    this.AutoCompleteControlDO.Enabled = value;
            }
        }

        public UserControlDO() : base()
        {
        }

        /// <summary>
        /// Each child is created only when the service sends it. AutoCompleteButtonID holds the
        /// autocomplete child's ID.
        /// </summary>
        public UserControlDO(BraraTor.MMPServiceClient.SearchUserControl userControl) : base(userControl)
        {
            this.ButtonPosition = userControl.buttonPosition;
            this.Type = userControl.type;

            if (userControl.searchButton != null)
            {
                SearchButtonControlDO = new ButtonControlDO(userControl.searchButton);
                SearchButtonID = userControl.searchButton.ID;
            }
            if (userControl.autoComplete != null)
            {
                AutoCompleteControlDO = new AutocompleteControlDO(userControl.autoComplete);
                AutoCompleteButtonID = userControl.autoComplete.ID;
            }
        }
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, BraraTor.Data.Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            #region Create User CompononetView
            var userView = new MiracleUserControl();
            // ReadOnly is assigned only when the context is read-only, so a non-read-only context
            // leaves the view's own default in place.
            if (context.ReadOnly)
                userView.ReadOnly = context.ReadOnly;

            userView.ButtonPosition = this.ButtonPosition;
            // Both children must be set before rendering, and each must render the view type named
            // in its cast.
            userView.SearchButton = (MiracleButton)this.SearchButtonControlDO.RenderView(metaData, context);
            userView.AutoComplete = (MiracleAutocomplete)this.AutoCompleteControlDO.RenderView(metaData, context);

            userView.Orientation = StackOrientation.Vertical;

            // ProcessControl runs after both children are attached; padding comes from this DO's
            // Padding through GetThickness.
            userView.ProcessControl(context);
            userView.Padding = GetThickness(this.Padding);
            #endregion
            return new ControlDO.ViewRendereResult() { View = userView };
        }
    }
}
