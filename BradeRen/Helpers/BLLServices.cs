using System.IO;
using System.Xml.Serialization;

namespace BradeRen.Helpers
{
    public static class BLLServices
    {
        //Serialize the object (e.g. the survey answers list) to XML
        public static string GetXMLFromObject(object o)
        {
            using (StringWriter sw = new StringWriter())
            {
                // The serializer is built from the runtime type, so o must not be null.
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                serializer.Serialize(sw, o);
                return sw.ToString();
            }
        }
    }
}
