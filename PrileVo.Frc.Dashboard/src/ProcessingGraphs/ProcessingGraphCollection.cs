/*
 * An observable list of ProcessingGraph items that raises collection-change notifications for
 * binding.
 */
using System.Collections.ObjectModel;

namespace PrileVo.Frc.Dashboard.ProcessingGraphs
{
    public class ProcessingGraphCollection:ObservableCollection<ProcessingGraph>
    {
        public ProcessingGraphCollection ()
        {
        }
    }
}
