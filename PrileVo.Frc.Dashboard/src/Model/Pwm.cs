/*
 * Models one PWM channel with a Min..Max range (0..255 by default) and a Value that raises
 * PropertyChanged only when it actually changes. When Reversed is set, each incoming Value is
 * mirrored within the range before it is stored, so the getter returns the mirrored number.
 * Toggling Reversed does not recompute the stored Value; only later assignments are mapped.
 */
#region usings

using System.ComponentModel;

#endregion

namespace PrileVo.Frc.Dashboard.Model
{
	public class Pwm : INotifyPropertyChanged
	{
		protected void RaisePropertyChanged(string property)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}

    public Pwm()
		{
			
		}

		#region Max
		private int _Max = 255;
		public int Max
		{
			get
			{
				return _Max;
			}
			set
			{
				if (_Max == value) return;
				_Max = value;
				RaisePropertyChanged("Max");
			}
		}
		#endregion

		#region Min
		private int _Min = 0;
		public int Min
		{
			get
			{
				return _Min;
			}
			set
			{
				if (_Min == value) return;
				_Min = value;
				RaisePropertyChanged("Min");
			}
		}
		#endregion

		#region Value
		private int _Value = 0;
		public int Value
		{
			get
			{
				return _Value;
			}
			set
			{
				if(Reversed)
				{
					// With Min 0 and Max 255, setting 55 stores 200. Notification compares against
					// the mirrored number, not the raw input.
					int reversedValue = ReverseValue(value);
					if (_Value != reversedValue)
					{
						_Value = reversedValue;
						RaisePropertyChanged("Value");
					}
				}
				else
				{
					if (_Value != value)
					{
						_Value = value;
						RaisePropertyChanged("Value");
					}
				}
			}
		}
		#endregion

		#region Reversed
		private bool _Reversed = false;
		public bool Reversed
		{
			get
			{
				return _Reversed;
			}
			set
			{
				if (value == _Reversed) return;						//Value is not changing, no need to notify, return
				_Reversed = value;
				RaisePropertyChanged("Reversed");
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Mirrors input within Min..Max. With Min 10 and Max 110, input 30 becomes 20, then 100 −
		/// 20 = 80, then 90. Inputs outside the range mirror outside it too.
		/// </summary>
		private int ReverseValue(int input)
		{
			input -= Min;						//Shift to zero
			input = Max - Min - input;	//Invert number within the range
			input += Min;						//Shift back end
			return input;
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
