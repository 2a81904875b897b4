/*
 * Pushes a rendered page context onto the app's navigation in one of three ways: as a modal, as a
 * main page that may clear the history beneath it, or as a normal push. When no context is passed,
 * the last shown page context is used.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Newtonsoft.Json;
using BraraTor.UI.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;

namespace BraraTor.BL
{
    public partial class AppController
    {
        public async Task<bool> RenderAndShowPage(int pageID, PageContext context = null, string controlID = null, bool openModal = false,bool openMain=false)
        {
            // Completes with false and uses none of its arguments.
            return false;
        }

        public async Task<bool> ShowPage(PageContext context = null, string controlID = null, bool openModal = false, bool openMain = false, bool resetNavigation = false)
        {
            // A null context falls back to UIPages.LastShownPageContext; if that is also null, the
            // method throws.
            context = context == null ? UIPages.LastShownPageContext : context;

            if (context == null) {
                throw new Exception("Could not located any pages.");
            }
            // Without a navigation object nothing is pushed, but the method still returns true.
            if (navigation != null) {

                if (openModal) {
                    await navigation.PushModalAsync((Page)context.UIRootPage);
                    return true;
                }else if (openMain) {
                    await navigation.PushAsync((Page)context.UIRootPage);
                    // With resetNavigation, every page except the one just pushed is removed; for
                    // example, a stack [A, B, C] becomes [D] after pushing D. The pages are copied
                    // with ToList first because RemovePage changes NavigationStack during the
                    // loop.
                    if (resetNavigation)
                        foreach (var page in navigation.NavigationStack.Take(navigation.NavigationStack.Count - 1).ToList())
                            navigation.RemovePage(page);
                    return true;
                }
                await navigation.PushAsync((Page)context.UIRootPage);
                
            }
            return true;
        }
    }
}
