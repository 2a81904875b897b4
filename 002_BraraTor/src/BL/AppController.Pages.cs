/*
 * Renders a page from its definition and shows it. A page ID resolves to a PageDO, and its
 * processes are cloned together with their actions and triggers. The clones are rendered into a
 * new page context, drawn by the root page, shown through ShowPage and then evaluated.
 */
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Error;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.BL
{
    public partial class AppController
    {
        public async Task<bool> PrepareAndShowPage(int pageID, PageContext context = null, string controlID = null, bool openModal = false, bool openMain = false, bool resetNavigation = false)
        {
            // The numeric ID is looked up as a string in the controller properties. An unknown ID
            // reaches the overload below as null and throws there.
            return await this.PrepareAndShowPage(controllerProps.GetPage(pageID.ToString()), context, controlID, openModal, openMain, resetNavigation);
        }

        public async Task<bool> PrepareAndShowPage(PageDO page, PageContext context = null, string controlID = null, bool openModal = false, bool openMain = false, bool resetNavigation = false)
        {
            if (page == null) {
                throw new Exception("Page not found");
            }
            if (page.Processes == null) {
                throw new Exception("There are no processes defined for the selected page");
            }

            // Processes, their actions and those actions' triggers are cloned level by level, and
            // rendering and evaluation then work on the clones.
            var processes = Clone(page.Processes);
            foreach (var process in processes) {
                process.Actions = Clone(process.Actions);
                foreach (var action in process.Actions) {
                    action.Triggers = Clone(action.Triggers);
                }
            }

            return await this.PrepareAndShowPage(processes, context, controlID, openModal, openMain, resetNavigation);
        }

        public async Task<bool> PrepareAndShowPage(IList<ProcessDO> processes, PageContext context = null, string controlID = null, bool openModal = false, bool openMain = false, bool resetNavigation = false)
        {
            // Each call builds a fresh evaluator holding the current session info and controller
            // properties; the caller's context is not used as a parent.
            var evaluator = new ExpressionEvaluator();
            evaluator.sessionInfo = this.userSession.GetSessionInfo();
            evaluator.controllerProps = controllerProps;

            PageContext newContext = new PageContext(metaData.AppEntities, evaluator); //ignore parent context..
            foreach (ProcessDO process in processes) {
                process.Render(newContext);
            }

            // An empty control ID is treated the same as null.
            if (String.IsNullOrEmpty(controlID)) {
                controlID = null;
            }

            // When the control ID names a control in the rendered context, that control's own page
            // context becomes the one drawn and shown.
            if (controlID != null && newContext.HasControl(controlID)) {
                newContext = newContext.GetControl(controlID).field_pageContext;
            }

            rootPage.RenderPage(newContext);

            await ShowPage(newContext, controlID, openModal, openMain, resetNavigation);

            // Processes are evaluated only after ShowPage has pushed the page.
            foreach (ProcessDO process in processes) {
                process.Evaluate(metaData, newContext, null, null);
            }
            try {
                return true;
            } catch (NetworkException nex) {
                throw nex;
            } catch (AuthenticationException aex) {
                throw aex;
            } catch (Exception ex) {
                throw ex;
            }
        }
    }

}
