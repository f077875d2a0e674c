/*
 * Reads an object of type T from an XML file, or writes one to it, using XmlSerializer with UTF-8
 * text. Reading returns null when the file does not exist and logs the message. Any other read or
 * write failure reaches the caller.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Brilerel.Infrastructure;

namespace Brilerel.SpectralAnalyser.Services
{
    public class XmlUtility
    {
        public static T XmlToObject<T>(string fileName) where T : class
        {
            T obj = null;
            try
            {
                using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
                {
                    var deserializer = new XmlSerializer(typeof(T));
                    obj = (T)deserializer.Deserialize(reader);
                }
            }
            catch (FileNotFoundException filenotfound)
            {
                Logging.Info(filenotfound.Message);
            }
            // Null here means the file was missing; a missing directory or malformed XML throws
            // instead.
            return obj;
        }

        public static void ObjectToXml<T>(string fileName, T obj) where T : class
        {
            // Passing false replaces any existing file rather than appending to it.
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(sw, obj);
            }
        }
    }
}
