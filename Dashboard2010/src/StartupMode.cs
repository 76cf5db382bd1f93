namespace Dashboard2010
{
    /// <summary>
    /// Window the program opens. Each value is also the position of its graph in
    /// ForwardingGraph.xaml, and Settings.DefaultStartupMode holds one as a number.
    /// </summary>
    public enum StartupMode
    {
        Dashboard = 0,
        Player = 1,
        Proxy = 2
    }
}
