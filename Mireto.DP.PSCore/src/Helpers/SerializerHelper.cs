/*
 * Converts objects to and from LINQ to XML nodes through XmlSerializer, using an in-memory string
 * as the bridge. SerializeObject writes with a serializer for the object's runtime type and parses
 * the text back; DeserializeObject reads a node's text as TResult.
 */
using System;
using System.Xml.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Mireto.DP.PSCore.Helpers
{
    public static class SerializerHelper
    {
        public static TResult DeserializeObject<TResult>(XNode node)
        {
            TResult result;
            using (StringReader reader = new StringReader(node.ToString()))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TResult));
                result = (TResult)serializer.Deserialize(reader);
            }

            return result;
        }

        public static XNode SerializeObject(Object obj)
        {            
            StringBuilder sb = new StringBuilder();
            using (StringWriter writer = new StringWriter(sb))
            {
                // Uses the runtime type, so a derived object is written with all its own members;
                // a null obj fails here.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(writer, obj);
            }

            XDocument doc = XDocument.Parse(sb.ToString());
            // XDocument.Parse keeps the serializer's XML declaration in doc.Declaration, not in
            // the node list, so this is the root element.
            return doc.FirstNode;
        }
    }
}
