/*
 * Holds the robot I/O state for two analog modules, two digital sidecars and two solenoid modules,
 * updated in place from a big-endian block. Update first reads a signature string. If it is one of
 * the two known values, reading continues after it; otherwise the stream is rewound and the same
 * layout is read from byte 0. The layout is each analog module's Inputs as 4-byte floats, then 16
 * bytes per sidecar, then one byte of outputs for the first solenoid module.
 */
using System;
using System.IO;
using PrileVo.Frc.Dashboard.Extensions;
using MiscUtil.Conversion;
using MiscUtil.IO;

namespace PrileVo.Frc.Dashboard.Model
{
  public class IOData
  {
    private AnalogModuleData[] analogModules = new AnalogModuleData[2];
    private DigitalSidecarData[] sidecars = new DigitalSidecarData[2];
    private SolenoidModuleData[] solenoids = new SolenoidModuleData[2];
    private JoystickData[] joysticks = new JoystickData[4];

    public IOData()
    {
      for (int i = 0; i < analogModules.Length; i++)
      {
        analogModules[i] = new AnalogModuleData();
      }

      for (int i = 0; i < sidecars.Length; i++)
      {
        sidecars[i] = new DigitalSidecarData();
      }

      for (int i = 0; i < solenoids.Length; i++)
      {
        solenoids[i] = new SolenoidModuleData();
      }
    }
    public void Update(byte[] data)
    {
      try
      {
        MemoryStream ms = new MemoryStream(data);
        EndianBinaryReader reader = 
          new EndianBinaryReader(new BigEndianBitConverter(), ms);

        string signature = reader.ReadFrcString();
        // Both known signatures lead to the same layout, so they differ only in the name.
        if (signature == "##1103IOData##" || signature == "##defaultPlusStick##")
        {
          for (int i = 0; i < AnalogModules.Length; i++)
          {
            UpdateAnalogModule(i, reader);
          }

          for (int i = 0; i < DigitalSidecars.Length; i++)
          {
            UpdateSidecar(i, reader);
          }

          // Only the first solenoid module is read. The second keeps its previous Outputs.
          SolenoidModules[0].Outputs = reader.ReadByte();
        }
        else
        {
          // Rewinding undoes the bytes ReadFrcString consumed, so data without a signature is read
          // from its start.
          reader.BaseStream.Position = 0;

					for (int i = 0; i < AnalogModules.Length; i++)
					{
						UpdateAnalogModule(i, reader);
					}

					for (int i = 0; i < DigitalSidecars.Length; i++)
					{
						UpdateSidecar(i, reader);
					}

					SolenoidModules[0].Outputs = reader.ReadByte();
        }
      }
      catch (Exception)
      {
        throw;
      }
    
    }

    private void UpdateAnalogModule(int moduleIndex, EndianBinaryReader reader)
    {
			AnalogModuleData amd = AnalogModules[moduleIndex];

			for (int i = 0; i < amd.Inputs.Length; i++)
			{
				amd.Inputs[i] = reader.ReadSingle();
      }
    }

    /// <summary>
    /// Reads 16 bytes per sidecar: forward and reverse relay bytes, DIO state and direction as
    /// Int16, then ten one-byte PWM values.
    /// </summary>
    private void UpdateSidecar(int slot, EndianBinaryReader reader)
    {
      DigitalSidecarData d = DigitalSidecars[slot];

      d.RelaysForward = reader.ReadByte();
      d.RelaysReverse = reader.ReadByte();

      d.DioState = reader.ReadInt16();
      d.DioDirection = reader.ReadInt16();

      for (int i = 0; i < 10; i++)
      {
        // Each PWM is set through Pwm.Value, so reversed channels are remapped there and only
        // actual changes notify.
        d.Pwms[i].Value = reader.ReadByte();
      }
    }

    public AnalogModuleData[] AnalogModules
    {
      get { return analogModules; }
      set { analogModules = value; }
    }

		public SolenoidModuleData[] SolenoidModules
		{
			get { return solenoids; }
      set { solenoids = value; }
		}

    public DigitalSidecarData[] DigitalSidecars
    {
      get { return sidecars; }
      set { sidecars = value; }
    }

    public DigitalSidecarData DigitalSidecar4
    {
      // DigitalSidecar4 is simply slot 0 of DigitalSidecars.
      get { return DigitalSidecars[0]; }
      set { DigitalSidecars[0] = value; }
    }
  }
}
