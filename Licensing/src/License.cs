using System;
using Licensing.Services;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Licensing
{
	///<summary>
	///Class <b>License</b> represents a license object that can be properly serialized.
	///</summary>
	[XmlRoot(ElementName="License")]
	public class License : INotifyPropertyChanged
	{
		private string _name;
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[XmlElement(IsNullable=false)]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value)
					return;
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		private DateTime? _expiry;
		/// <summary>
		/// Gets or sets the expiry.
		/// </summary>
		/// <value>The expiry.</value>
		public DateTime? Expiry
		{
			get { return _expiry; }
			set
			{
				if (_expiry == value)
					return;
				_expiry = value;
				OnPropertyChanged("Expiry");
			}
		}

		private string _serial;
		/// <summary>
		/// Gets or sets the serial.
		/// </summary>
		/// <value>The serial.</value>
		public string Serial
		{
			get { return _serial; }
			set
			{
				if (_serial == value)
					return;
				_serial = value;
				OnPropertyChanged("Serial");
			}
		}

		/// <summary>
		/// The empty GUID is still part of the hashed text, so it must match again at validation.
		/// </summary>
		private Guid _productID = Guid.Empty;
		/// <summary>
		/// Gets or sets the product ID.
		/// </summary>
		/// <value>The product ID.</value>
		public Guid ProductID
		{
			get { return _productID; }
			set
			{
				if (_productID == value)
					return;
				_productID = value;
				OnPropertyChanged("ProductID");
			}
		}

		///<summary>
		///Create a new partial License instance
		///</summary>
		public License() : this(String.Empty, null) { }

		///<summary>
		///Create a new License instance.
		///</summary>
		///<param name="name">The license name.</param>
		///<param name="expiry">The license expiry date.</param>
		public License(string name, DateTime? expiry)
		{
			this.Name = name;
			this.Expiry = expiry;
		}

		///<summary>
		///Determines the validity of the license's serial key.
		///</summary>
		///<returns>true is the license's serial key is valid.</returns>
		public bool IsValid()
		{
			// The stored serial supplies the salt, so this recomputes the hash with that salt and
			// compares the whole string.
			return Serial == GenerateSerial();
		}

		///<summary>
		///Force reset of the license's serial key.
		///</summary>
		public void Reset()
		{
			// Cleared first so GenerateSerial finds no serial and draws a fresh random salt.
			// Writing the backing field avoids raising a change for the interim null.
			this._serial = null;
			this.Serial = this.GenerateSerial();
		}

		protected virtual string GenerateSerial()
		{
			// ToFileTime converts non-UTC values to UTC using the local time zone, so a Local or
			// Unspecified expiry can hash differently on machines in other zones.
			return Cryptography.GenerateSerial(
				this.Name + (this.Expiry.HasValue ? this.Expiry.Value.ToFileTime().ToString() : String.Empty) + this.ProductID.ToString(),
				this.Serial);
		}

		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			return this.Serial.GetHashCode();
		}

		public virtual void Serialize(string filename)
		{
			Serializer.Serialize(this, filename, true);
		}

		public static License Deserialize(string filename)
		{
			return Serializer.Deserialize<License>(filename, true);
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			// Null when nothing has subscribed.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
