/*
 * Implements IDialogs on Android with one shared ProgressDialog field for loaders and
 * AlertDialog-based prompt and confirm dialogs. The prompt and confirm dialogs return Tasks that
 * complete when a button is tapped. ShowLoader forwards to UpdateLoader, which reuses the current
 * loader unless it has to switch between spinner and bar. Prompt and Confirm first dismiss any
 * loader and drop it from the field. They then post Show to the main thread and return the pending
 * task at once.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BraraTor.UI;
using Xamarin.Forms;

namespace BraraTor.Droid.UI{
    class Dialogs_Android : IDialogs{
        /// <summary>
        /// The single loader instance shared by every method; null means no loader exists.
        /// HideLoader, Prompt and Confirm set it back to null.
        /// </summary>
        private ProgressDialog prgDlg;
        

        public void HideLoader()
        {
            // The field is cleared only when the dialog is showing; a loader that exists but is
            // hidden stays in the field and is reused by the next UpdateLoader.
            if(prgDlg!=null&&prgDlg.IsShowing){
                prgDlg.Dismiss();
                prgDlg=null;
            }
        }

        /// <summary>
        /// A progress below zero means an indeterminate spinner; zero or above is a fraction where
        /// 1 is complete.
        /// </summary>
        public void ShowLoader(string title="Please Wait", string message="Working...", float progress=-1)
        {
            UpdateLoader(title,message,progress);
        }

        public void UpdateLoader(string title="Please Wait", string message="Working...", float progress=-1)
        {
            // Rebuilds when there is no loader or the mode flips: an existing spinner
            // (Indeterminate true) updated with progress 0.5 gives false != true, so a horizontal
            // bar replaces it.
            if(prgDlg==null || prgDlg.Indeterminate!=(progress<0)){
                //creete new dialog
                if(prgDlg!=null)
                    prgDlg.Dismiss();

                prgDlg=new ProgressDialog(Forms.Context);
                prgDlg.SetTitle(title);
                prgDlg.SetMessage(message);
                prgDlg.SetProgressStyle(progress<0 ? ProgressDialogStyle.Spinner : ProgressDialogStyle.Horizontal);
                prgDlg.Indeterminate=progress<0;
                // Not cancelable, so the user cannot dismiss it; only HideLoader, Prompt or
                // Confirm remove it.
                prgDlg.SetCancelable(false);                
            }else{
                prgDlg.SetMessage(message);
                prgDlg.SetTitle(title);
            }
            if(progress>=0){
                // The fraction becomes a whole percentage by truncation: 0.42 gives 42 and 0.999
                // gives 99, against a Max of 100.
                prgDlg.Progress=(int)(progress*100f);
                prgDlg.Max=100;
            }

            prgDlg.Show();
        }

        public Task<bool> Prompt(string title="", string message="", string buttonText="Ok")
        {
            TaskCompletionSource<bool> tcs=new TaskCompletionSource<bool>();

            if(prgDlg!=null){
                prgDlg.Dismiss();
                prgDlg=null;
            }

            AlertDialog.Builder builder=new AlertDialog.Builder(Forms.Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(buttonText,(sender,args)=>{                
                builder.Dispose();
                // SetResult throws if the task is already completed, so the guard keeps a repeated
                // tap from failing.
                if(!tcs.Task.IsCompleted){
                        tcs.SetResult(true);
                }
            });
            builder.SetCancelable(false);


            // Show is posted to the main thread, so the task is returned before the dialog
            // appears; it completes only on the button tap because the dialog is not cancelable.
            Device.BeginInvokeOnMainThread(()=>{
                builder.Show();
            });

            return tcs.Task;
        }



        public Task<bool> ShowDialog(View view, Func<String, Task<Boolean>> OKHandler, Func<String, Task<Boolean>> CancelHandler, 
                                     string title="", string positiveButtonText="Yes", string negativeButtonText="No"){
            throw new NotSupportedException();
        }




        public Task<bool> Confirm(string title="", string message="", string positiveButtonText="Yes", string negativeButtonText="No")
        {
            TaskCompletionSource<bool> tcs=new TaskCompletionSource<bool>();

            if(prgDlg!=null){
                prgDlg.Dismiss();
                prgDlg=null;
            }

            AlertDialog.Builder builder=new AlertDialog.Builder(Forms.Context);
            using (builder.Context){}
            builder.SetTitle(title);
            builder.SetMessage(message);
            // The positive button completes the task with true and the negative button with false;
            // whichever tap comes first decides the result.
            builder.SetPositiveButton(positiveButtonText,(sender, args) => {                
                builder.Dispose();
                if(!tcs.Task.IsCompleted){
                        tcs.SetResult(true);
                }
            });

            builder.SetNegativeButton(negativeButtonText,(sender,args)=>{                
                builder.Dispose();
                if(!tcs.Task.IsCompleted){
                        tcs.SetResult(false);
                }
            });

            builder.SetCancelable(false);


            Device.BeginInvokeOnMainThread(()=>{
                builder.Show();
            });

            return tcs.Task;
        }
    }
}
