namespace PrileVo.Frc.Dashboard.Clients
{
    /// <summary>
    /// What the driver station's own header of a dashboard packet holds.
    /// </summary>
    public class NonUserData
    {
        public int PacketNumber { get; set; }

        public byte DsDigitalInputs { get; set; }

        public byte DsDigitalOutputs { get; set; }
    }
}
