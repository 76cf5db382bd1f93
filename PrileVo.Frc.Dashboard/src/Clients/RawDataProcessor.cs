/*
 * Base for processing-graph nodes. Each node holds a list of downstream processors of the same
 * kind and pushes data to them. Graph-wide settings (GraphID, GraphParameters, GraphOutputs) are
 * copied to the children that exist at the moment they are set. Run and Stop walk the tree depth
 * first: children start before the parent is marked running, and they stop before it is marked
 * stopped. ContentProperty lets XAML child elements become downstream processors.
 */
using System;
using System.Diagnostics;
using System.Windows.Markup;
using System.Windows.Threading;
using PrileVo.Frc.Dashboard.ProcessingGraphs;
using System.Collections.Generic;

namespace PrileVo.Frc.Dashboard.Clients
{
    [ContentProperty("DownstreamProcessors")]
    public abstract class RawDataProcessor<T> : IRawDataProcessor<T> where T : IRawDataProcessor<T>
    {
        private bool trapErrors;
        protected RawDataProcessor ()
        {
            _DownstreamProcessors = new List<T> ();
        }

        private List<T> _DownstreamProcessors;
        public List<T> DownstreamProcessors
        {
            get
            {
                return _DownstreamProcessors;
            }
            set
            {
                _DownstreamProcessors = value;
            }
        }

        public bool TrapErrors
        {
            get
            {
                return trapErrors;
            }
            set
            {
                trapErrors = value;
            }
        }

        private Guid _GraphID;

        /// <summary>
        /// Only current children get the new ID; a child added later keeps its old ID until GraphID
        /// is set again.
        /// </summary>
        protected virtual void TreeIdChanged (Guid id)
        {
            foreach (T processor in DownstreamProcessors)
            {
                processor.GraphID = id;
            }
        }

        /// <summary>
        /// Needs to get set before Run is called.
        /// </summary>
        public Guid GraphID
        {
            get
            {
                return _GraphID;
            }
            set
            {
                // There is no equality check here, so assigning the same ID still walks the whole
                // subtree.
                _GraphID = value;
                TreeIdChanged (value);
            }
        }

        private Dictionary<string, object> _GraphParameters;
        public Dictionary<string, object> GraphParameters
        {
            get
            {
                return this._GraphParameters;
            }
            set
            {
                // The comparison is by reference, so assigning the same dictionary again does not
                // reach children added since the last assignment.
                if (_GraphParameters == value) return;

                _GraphParameters = value;

                foreach (T processor in DownstreamProcessors)
                {
                    processor.GraphParameters = value;
                }
            }
        }
        private Dictionary<string, object> _GraphOutputs;
        public Dictionary<string, object> GraphOutputs
        {
            get
            {
                return _GraphOutputs;
            }
            set
            {
                if (_GraphOutputs == value) return;

                _GraphOutputs = value;

                foreach (T processor in DownstreamProcessors)
                {
                    processor.GraphOutputs = value;
                }
            }
        }
        #region IRawDataProcessor Members

        protected virtual void SendNewData (byte[] data)
        {
            // A node that is not running drops data silently, so data arriving before Run or after
            // Stop is lost.
            if (!IsRunning) return;

            foreach (T processor in DownstreamProcessors)
            {
                try
                {
                    processor.Process (data);
                }
                catch (Exception e)
                {
                    // With TrapErrors, a failing child is logged to debug output and the remaining
                    // children still receive the data; without it, the exception ends the loop and
                    // reaches the caller.
                    if (!TrapErrors)
                    {
                        throw;
                    }
                    System.Diagnostics.Debug.WriteLine (e.Message);
                }
            }
        }

        public abstract void Process (byte[] data);

        private bool _IsRunning;
        public bool IsRunning
        {
            get
            {
                return _IsRunning;
            }
            protected set
            {
                _IsRunning = value;
            }
        }

#endregion

        public virtual void Run ()
        {
            // A second Run on a running node does nothing, and that includes its children.
            if (IsRunning) return;

            foreach (T processor in DownstreamProcessors)
            {
                processor.Run ();
            }

            // Set only after every child has run. Derived classes do their setup before calling
            // base.Run, so they see IsRunning as false during that setup.
            IsRunning = true;
        }

        public virtual void Stop ()
        {
            if (!IsRunning) return;

            foreach (T processor in DownstreamProcessors)
            {
                processor.Stop ();
            }

            // Cleared after the children stop. A derived Stop that checks its siblings' IsRunning
            // before calling base.Stop still counts itself as running.
            IsRunning = false;
        }
    }

    /// <summary>
    /// Fixes the generic base to IRawDashboardProcessor, so dashboard nodes are declared without
    /// type arguments.
    /// </summary>
    [ContentProperty("DownstreamProcessors")]
    public abstract class DashboardProcessor : RawDataProcessor<IRawDashboardProcessor>, IRawDashboardProcessor
    {
        protected DashboardProcessor ()
        {
        }
    }
}
