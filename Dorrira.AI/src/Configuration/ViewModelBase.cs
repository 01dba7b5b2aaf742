/*
 * Raises PropertyChanged with the given property name so bound views refresh. With no subscribers,
 * the null check makes the call do nothing.
 */
using System.ComponentModel;

namespace Dorrira.AI.Configuration
{
    public class ViewModelBase : INotifyPropertyChanged

    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propname)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

    }
}
