/*
 * Fixes the generic processor base to IRawCameraProcessor for camera nodes, in the global
 * namespace.
 */
using PrileVo.Frc.Dashboard.Clients;

public abstract class RawCameraProcessor : RawDataProcessor<IRawCameraProcessor>, IRawCameraProcessor
{
    protected RawCameraProcessor ()
    {
    }
}
