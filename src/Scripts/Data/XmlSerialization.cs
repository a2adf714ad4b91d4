/*
 * Turns an object into an XML string and back with XmlSerializer, building a new serializer for
 * the given type on each call. The type must fit the object or the XML, otherwise the serializer
 * throws.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public static class XmlSerialization
{
    public static string SerializeObject(object obj, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static object DeserializeObject(string xml, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringReader reader = new StringReader(xml))
        {
            return serializer.Deserialize(reader);
        }
    }
}
