/*
 * Lists the two CALLicense modes; the member name is hashed into the serial, so renaming one
 * invalidates issued serials.
 */
namespace Licensing.Enumerations
{
	public enum CALMode
	{
		PerUser,
		/// <summary>
		/// The CALLicense constructor sets this as the default mode.
		/// </summary>
		PerDevice
	}
}
