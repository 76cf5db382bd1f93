using System;

namespace PrileVo.Frc.Dashboard.Clients
{
    /// <summary>
    /// A source of camera images, raised as raw bytes.
    /// </summary>
    public interface ICameraClient
    {
        event EventHandler<NewImageDataEventArgs> NewImageData;
    }
}
