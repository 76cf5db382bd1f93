/*
 * A dashboard node that hands each packet to a WPF Dispatcher thread before passing it downstream,
 * so the children run on that thread. The dispatcher comes from the constructor, from the
 * property, or from the graph parameter under DispatcherKey, which is read at Run.
 */
using System;
using System.Windows.Threading;
using System.ComponentModel;

namespace PrileVo.Frc.Dashboard.Clients
{
    
    public class UIDashboardProxy:DashboardProcessor,INotifyPropertyChanged
    {
        public static string DispatcherKey="PrileVo.Frc.Dashboard.Clients.UIDashboardProxy.DispatcherKey";
        public UIDashboardProxy()
        {
        }
        public UIDashboardProxy(Dispatcher dispatcher):this()
        {
            Dispatcher=dispatcher;
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string property)
        {
            if(PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #region IRawDataProcessor Members

        public override void Process (byte[] data)
        {
            // Dispatcher.Invoke blocks the calling thread until the children finish on the
            // dispatcher thread; with no dispatcher the packet is dropped.
            if(Dispatcher!=null)
                Dispatcher.Invoke(DispatcherPriority.Normal,(Action)(()=>SendNewData(data)));
        }

        #endregion

        #region WpfSharedDispatcher
        private Dispatcher dispatcher;
        /// <summary>
        /// WPF Dispatch
        /// </summary>
        public Dispatcher Dispatcher
        {
            get
            {
                return dispatcher;
            }
            set
            {
                dispatcher=value;
            }
        }
        #endregion

        private int packetCount;
        #region IRawDashboardProcessor Members

        public override void Run ()
        {
            if (Dispatcher == null) {
                // GraphParameters must be set before Run; a dispatcher that was already assigned
                // takes precedence over the graph parameter.
                if (GraphParameters.ContainsKey (DispatcherKey))
                    Dispatcher = (Dispatcher)GraphParameters [DispatcherKey];
            }
            base.Run ();
        }

        #endregion
    }
}
