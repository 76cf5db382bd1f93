/*
 * Keeps one CoreDashboardClient per port number in a static dictionary. Instances of the class
 * share it, so the same port always yields the same client.
 */
using System.Collections.Generic;

namespace PrileVo.Frc.Dashboard.Clients.Raw
{
  public class DashboardClientManager
  {

    private static Dictionary<int, CoreDashboardClient> clients 
      = new Dictionary<int,CoreDashboardClient>();

    public static CoreDashboardClient GetClient(int portNumber)
    {
      CoreDashboardClient client;
      if (clients.ContainsKey(portNumber))
      {
        client = clients[portNumber];
      }
      else
      {
        client = new CoreDashboardClient();
        // The port is set only when the client is created. Cached clients keep their original
        // port.
        client.IncommingPort = portNumber;
        clients[portNumber] = client;
      }
      return client;
    }

    public DashboardClientManager()
    {
      
    }
  }
}
