/*
 * Builds a submit proxy from the action arguments, then derives from it the entity, the submit
 * fields and the target service for a record submission.
 */
using System;
using System.Threading.Tasks;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;
using BraraTor.UI.Modal;
using Miracle.Expressions;

using Xamarin.Forms;
using Miracle.Collections;
using Miracle.Extensions;
using Newtonsoft.Json;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// 
        ///  Create and submit data to server 
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>

        public async Task<bool> SubmitDataRecord(ExpressionEvaluator sender, ActionArgs args)
        {
            // The proxy combines the action arguments with the data readers manager and the
            // controller properties. Its Entity is cast to AppEntityDO, and the cast throws if it
            // is any other type.
            var submitProxy = new ActionGeneratorProxy(args, dataReadersManager, controllerProps);

            var baseEntity = (AppEntityDO)submitProxy.Entity;
            var fields = submitProxy.GenerateSubmitFields();

            // With UseDirectSubmit the action's own ServiceID is used; otherwise the entity's
            // ServiceID is used. The method returns true whatever these values are.
            var serviceID = submitProxy.Submit.Action.UseDirectSubmit ? submitProxy.Submit.Action.ServiceID : baseEntity.ServiceID;

            return true;
        }
    }
}
