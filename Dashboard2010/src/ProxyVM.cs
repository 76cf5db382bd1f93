/*
 * Holds only the PropertyChanged event required to implement INotifyPropertyChanged for WPF
 * bindings.
 */
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Threading;

using PrileVo.Frc.Dashboard.Clients;

namespace Dashboard2010
{
    class ProxyVM : INotifyPropertyChanged
    {
        #region Property Notification

        public event PropertyChangedEventHandler PropertyChanged;
      
        #endregion
    }
}
