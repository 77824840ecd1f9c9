using System;
using System.Xml.Serialization;
using Licensing.Enumerations;
using Licensing.Services;

namespace Licensing
{
	public class CALLicense : License
	{
		private CALMode _mode;
		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		/// <value>The mode.</value>
		public CALMode Mode
		{
			get { return _mode; }
			set
			{
				if (_mode == value)
					return;
				_mode = value;
				OnPropertyChanged("Mode");
			}
		}

		private int _calTotal;
		/// <summary>
		/// Gets or sets the CAL total.
		/// </summary>
		/// <value>The CAL total.</value>
		public int CALTotal
		{
			get { return _calTotal; }
			set
			{
				if (_calTotal == value)
					return;
				_calTotal = value;
				OnPropertyChanged("CALTotal");
			}
		}		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CALLicense"/> class.
		/// </summary>
		public CALLicense()
		{
			Mode = CALMode.PerDevice;
			CALTotal = 0;
		}

		///<summary>
		///Generates the license's serial key.
		///</summary>
		///<returns>The serial key.</returns>
		protected override string GenerateSerial()
		{
			// Mode and CALTotal are hashed along with the base fields, so changing either one
			// invalidates the serial. The concatenation order must stay fixed, or issued serials
			// stop matching.
			return Cryptography.GenerateSerial(
				this.Name + (this.Expiry.HasValue ? this.Expiry.Value.ToFileTime().ToString() : String.Empty) + this.Mode.ToString() + this.ProductID.ToString() + this.CALTotal.ToString(),
				this.Serial);
		}

		/// <summary>
		/// Hides the base method so the XML is read back as a CALLicense rather than a License.
		/// </summary>
		public static new CALLicense Deserialize(string filename)
		{
			return Serializer.Deserialize<CALLicense>(filename, true);
		}
	}
}
