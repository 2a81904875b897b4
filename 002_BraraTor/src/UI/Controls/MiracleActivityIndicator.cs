/*
 * Subclasses ActivityIndicator; its only constructor calls the base one.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    public class MiracleActivityIndicator : ActivityIndicator
    {


        public MiracleActivityIndicator() : base()
        {

        }
    }
}
