/*
 * Builds a non-clickable MiracleImage whose source is resolved for the current app, and wires
 * "click" actions to it. OnBindAction attaches a tap recognizer and returns it as the token that
 * OnUnBindAction later removes. Other action types go to the base class.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;
 
namespace BraraTor.Data.DO {
    public class ImageControlDO : ControlDO {

        public string Source { get; set; }
        public string Aspect { get; set; }

        public ImageControlDO() { }

        public ImageControlDO(ImageControl imageControl) : base(imageControl) {
            Source = imageControl.source;
            Aspect = imageControl.aspect;
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var retVal = new MiracleImage();
            retVal.IsClickable = false;
            retVal.Source = BL.AssetManager.ResolveFile(context.AppID, Source);
            // Only "fill" changes the aspect; any other value keeps the image's default.
            if (Aspect == "fill") {
                retVal.Aspect = Xamarin.Forms.Aspect.AspectFill;
            }
            return new ViewRendereResult() { View = retVal };
        }

        protected override object OnBindAction(View view, ActionDO actionItem, PageContext context, UIActionDelegte handler) {
            var img = view as MiracleImage;
            // Action types are lower-cased, so "Click" and "click" match alike.
            switch(actionItem.ActionType.ToLower()) {
                case "click":
					var tapCommand = new TapGestureRecognizer() { Command = new Command( async () => {
						// Each tap awaits the handler, passing the action, this control, the image
						// and the page context.
						await handler(new ActionArgs() { Action = actionItem, Control = this, Page = context.PageDO, UIControl = img, UIPage = context.UIPage, PageContext = context });
					} ) };
					img.GestureRecognizers.Add(tapCommand);

					return tapCommand;
            }
            return base.OnBindAction(view, actionItem, context, handler);
        }

        protected override void OnUnBindAction(View view, ActionDO actionItem, PageContext context, object handler) {
            var img = view as MiracleImage;
            switch(actionItem.ActionType.ToLower()) {
                case "click":
					// The object removed is the recognizer that OnBindAction returned for this
					// action.
					img.GestureRecognizers.Remove(handler as IGestureRecognizer);
                    break;
            }
            base.OnUnBindAction(view, actionItem, context, handler);
        }

    }
}
