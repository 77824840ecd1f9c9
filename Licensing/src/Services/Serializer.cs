using System.IO;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Text;

namespace Licensing.Services
{
	/// <summary>
	/// Class <b>Serializer</b> implements methods to save and load objects to and from a stream.
	/// </summary>
	/// <remarks>
	/// This class implements methods to save and load objects to and from an XML file.<br/>
	/// <br/>
	/// </remarks>
	public static class Serializer
	{
		/// <summary>
		/// Saves the specified instance as an XML or binary stream.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="filename">The filename.</param>
		/// <param name="useXML">if set to <c>true</c> [use XML].</param>
		public static void Serialize(object instance, string filename, bool useXML)
		{
			// FileMode.Create overwrites any existing file.
			using (FileStream stream = new FileStream(filename, FileMode.Create))
			{
				if (useXML)
				{
					XmlTextWriter textWriter = null;
					try
					{
						XmlSerializer serializer = new XmlSerializer(instance.GetType());
						// A parameterless UTF8Encoding writes no byte-order mark.
						textWriter = new XmlTextWriter(stream, new UTF8Encoding());
						textWriter.Formatting = System.Xml.Formatting.Indented;
						textWriter.IndentChar = ' ';
						textWriter.Indentation = 4;
						serializer.Serialize(textWriter, instance);
					}
					finally
					{
						// Closing flushes the buffered XML, and this runs before the enclosing
						// using disposes the stream.
						if (textWriter != null)
							textWriter.Close();
					}
				}
				else
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(stream, instance);
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Loads the specified filename as a specified type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filename">The filename.</param>
		/// <param name="useXML">if set to <c>true</c> [use XML].</param>
		/// <returns></returns>
		public static T Deserialize<T>(string filename, bool useXML)
		{
			T instance = default(T);
			// FileMode.Open throws FileNotFoundException for a missing file instead of returning
			// the default value.
			using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				if (useXML)
				{
					XmlTextReader textReader = null;
					XmlSerializer serializer = null;

					try
					{
						// The root element must match what XmlSerializer expects for T, otherwise
						// Deserialize throws InvalidOperationException.
						serializer = new XmlSerializer(typeof(T));
						textReader = new XmlTextReader(stream);
						// With no resolver, external DTDs and entities referenced by the file are
						// not fetched.
						textReader.XmlResolver = null;
						instance = (T)serializer.Deserialize(textReader);
					}
					finally
					{
						if (textReader != null)
							textReader.Close();
					}
				}
				else
				{
					BinaryFormatter formatter = new BinaryFormatter();
					instance = (T)formatter.Deserialize(stream);
				}

				return instance;
			}
		}
	}
}
