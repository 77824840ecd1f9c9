/*
 * Ties one settings object of type T to a file path and moves it to and from disk through the
 * static Serializer. The constructor creates the object. Reload reads the file into a fresh
 * instance and passes it to the existing object's Update, while Save writes the existing object
 * back, both always in XML mode. Path must be set before Reload or Save; the path-taking
 * constructor sets it before reading.
 */
using System.IO;
using ZalreLix.DataModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace ZalreLix.Classes
{
    public class SettingsManager<T> where T : IUpdateable<T>, new()
    {
        /// <summary>
        /// The path where the settings are serialized and saved;
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The underlying Settings implementation.
        /// </summary>
        public T Settings { get; private set; }

        public SettingsManager() 
        {
            // For a reference type default(T) is null, so a new T is built; for a value type the
            // comparison is false and the zero value is kept.
            Settings = (default(T) == null) ? new T() : default(T);
        }

        /// <summary>
        /// Chaining to this() creates Settings first, so Reload has an object to update; a missing
        /// file makes the FileStream open in Deserialize throw out of this constructor.
        /// </summary>
        public SettingsManager(string path) : this()
        {
            Path = path;
            Reload();
        }

        /// <summary>
        /// Reloads the serialized settings.
        /// </summary>
        public void Reload()
        {
            Settings.Update(Serializer.Deserialize<T>(Path, true));
        }

        /// <summary>
        /// Saves the settings to file.
        /// </summary>
        public void Save()
        {
            Serializer.Serialize(Settings, Path, true);
        }
    }

    public static class Serializer
    {

        public static void Serialize(object instance, string filename, bool useXML)
        {
            // FileMode.Create replaces any existing file's contents from the start.
            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {


                if (useXML)
                {
                    XmlTextWriter textWriter = null;
                    try
                    {

                        // The serializer is built from the object's runtime type, while
                        // Deserialize uses typeof(T).
                        XmlSerializer serializer = new XmlSerializer(instance.GetType());

                        // A parameterless UTF8Encoding writes no byte-order mark; output is
                        // indented four spaces per level.
                        textWriter = new XmlTextWriter(fs, new System.Text.UTF8Encoding());
                        textWriter.Formatting = Formatting.Indented;
                        textWriter.IndentChar = ' ';
                        textWriter.Indentation = 4;

                        serializer.Serialize(textWriter, instance);

                    }
                    finally
                    {
                        if (textWriter != null)
                            textWriter.Close();
                    }

                }
                else
                {
                    // This path writes DataContractSerializer output in binary XML, which only the
                    // matching binary reader in Deserialize reads back.
                    DataContractSerializer serializer = new DataContractSerializer(instance.GetType());
                    using (XmlDictionaryWriter binaryWriter = XmlDictionaryWriter.CreateBinaryWriter(fs))
                        serializer.WriteObject(binaryWriter, instance);
                    fs.Close();
                }
            }

        }

        public static T Deserialize<T>(string filename, bool useXML)
        {
            T instance = default(T);

            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {

                if (useXML)
                {
                    XmlReader reader = null;
                    XmlSerializer serializer = null;
                    try
                    {
                       
                        serializer = new XmlSerializer(typeof(T));
                        // Prohibit makes any DTD in the file raise an XmlException, and the null
                        // resolver keeps external references from being fetched.
                        reader = new XmlTextReader(fs) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                        instance = (T)serializer.Deserialize(reader);
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Close();
                    }
                }
                else
                {
                    DataContractSerializer deserializer = new DataContractSerializer(typeof(T));
                    // Max quotas lift the reader's default limits on string, array and nesting
                    // sizes.
                    using (XmlDictionaryReader binaryReader = XmlDictionaryReader.CreateBinaryReader(fs, XmlDictionaryReaderQuotas.Max))
                        instance = (T)deserializer.ReadObject(binaryReader);
                }

            }

            // Read or cast failures propagate as exceptions; the default(T) start value only
            // satisfies definite assignment.
            return instance;
        }
    }
}
