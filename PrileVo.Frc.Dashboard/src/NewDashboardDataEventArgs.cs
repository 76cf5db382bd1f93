/*
 * Event arguments that carry one dashboard packet; the byte array is stored as given, and the
 * class is in the global namespace.
 */
using System;

public class NewDashboardDataEventArgs : EventArgs
{
    byte[] data;
    public NewDashboardDataEventArgs (byte[] data):this()
    {
        DashboardData = data;
    }

    public NewDashboardDataEventArgs ()
    {
    }

    public byte[] DashboardData
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
}
