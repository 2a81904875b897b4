/*
 * Dynamic object whose member reads, member writes and indexer access all go through the
 * subclass's ResolveIndexer, and which raises PropertyChanged after indexer writes. Dynamic member
 * names come from the subclass's GetKeys.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq.Expressions;

namespace Miracle.Expressions
{
    public abstract class MiracleBindingContext : DynamicObject, INotifyPropertyChanged
    {
        /// <summary>
        /// doSet true asks the subclass to store setValue; the resolved flag it reports becomes the
        /// result of TryGetMember and TrySetMember.
        /// </summary>
        protected abstract object ResolveIndexer(string key, out bool resolved, object setValue = null, bool doSet = false);

        protected abstract IEnumerable<string> GetKeys();
        
        public event PropertyChangedEventHandler PropertyChanged;

        public object this[string binding]
        {
            get
            {
                bool res;
                return ResolveIndexer(binding, out res);
            }
            set
            {
                bool res;
                ResolveIndexer(binding, out res, value, true);
                // Only indexer writes raise PropertyChanged, named Item[key] without quotes; a
                // write through TrySetMember raises nothing here.
                RaisePropertyChanged(this, new PropertyChangedEventArgs("Item[" + binding + "]"));
            }
        }

        public MiracleBindingContext() { }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            bool resolved = false;

            // A false resolved flag makes the dynamic binder treat the member as missing.
            result = ResolveIndexer(binder.Name, out resolved);


            return resolved;
        }
        public override DynamicMetaObject GetMetaObject(Expression parameter)
        {
            var f = base.GetMetaObject(parameter);

            return f;
        }

       

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return GetKeys();
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            bool resolved = false;
            object result = ResolveIndexer(binder.Name, out resolved, value,true);


            return resolved;
        }

        public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
                PropertyChanged(sender, args);
        }
    }
}
