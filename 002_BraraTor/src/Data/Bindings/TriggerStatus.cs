/*
 * Holds the observable state of one trigger run, meant for data binding. Each setter compares the
 * incoming value with the stored field and raises PropertyChanged, carrying that property's name,
 * only when they differ. Fields are independent: no setter changes another, and the class enforces
 * no order of assignment.
 */
using System;
using System.ComponentModel;
using BraraTor.Data.DO;

namespace BraraTor.Data.Bindings
{
    public class TriggerStatus : INotifyPropertyChanged
    {
        private bool success;
        public bool Success
        {
            get { return success; }
            set
            {
                // Equality guard keeps bindings from refreshing on no-op writes; setting Success
                // to true twice raises the event once.
                if (success != value)
                {
                    success = value;
                    // With no subscriber the event field is null, so the setter only stores the
                    // value.
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Success"));
                }
            }
        }

        private bool running;
        public bool Running
        {
            get { return running; }
            set
            {
                if (running != value)
                {
                    running = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Running"));
                }
            }
        }

        /// <summary>
        /// Nothing ties Failed to Success or Running; callers must set them consistently, since
        /// both Success and Failed can be true at once.
        /// </summary>
        private bool failed;
        public bool Failed
        {
            get { return failed; }
            set
            {
                if (failed != value)
                {
                    failed = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Failed"));
                }
            }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set
            {
                // String inequality compares contents, so assigning an equal string held in a
                // different instance raises nothing.
                if (message != value)
                {
                    message = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Message"));
                }
            }
        }

        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                if (index != value)
                {
                    index = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Index"));
                }
            }
        }

        private object result;
        public object Result
        {
            get { return result; }
            set
            {
                // Object inequality compares references: assigning Result = 5 twice raises the
                // event both times, because each boxing makes a new object.
                if (result != value)
                {
                    result = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Result"));
                }
            }
        }

        private TriggerDO trigger;
        public TriggerDO Trigger
        {
            get { return trigger; }
            set
            {
                // Casting both sides to object forces a reference comparison, bypassing any
                // equality operator TriggerDO might define; only a different instance counts as a
                // change.
                if ((object)trigger != (object)value)
                {
                    trigger = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Trigger"));
                }
            }
        }

        private bool submitTrigger;
        public bool SubmitTrigger
        {
            get { return submitTrigger; }
            set
            {
                if (submitTrigger != value)
                {
                    submitTrigger = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("SubmitTrigger"));
                }
            }
        }

        private Exception error;
        public Exception Error
        {
            get { return error; }
            set
            {
                // Exceptions are compared by reference, so re-assigning the same caught instance
                // raises nothing.
                if (error != value)
                {
                    error = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Error"));
                }
            }
        }

        private bool longOperation;
        public bool LongOperation
        {
            get { return longOperation; }
            set
            {
                if (longOperation != value)
                {
                    longOperation = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("LongOperation"));
                }
            }
        }

        /// <summary>
        /// Every setter raises this with a hard-coded string; the string must match the property
        /// name exactly or bound views will not refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
