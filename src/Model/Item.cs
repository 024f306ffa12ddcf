/*
 * Holds one key and value pair of strings, which XmlSerializer writes and reads as Key and Value
 * child elements; either one is null when its element is missing.
 */
using System.Xml.Serialization;

namespace Restore.Model
{
    public class Item 
    {
        private string _key;
        /// <summary>
        /// Key
        /// </summary>
        [XmlElement(ElementName = "Key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        private string _value;
        /// <summary>
        /// Value
        /// </summary>
        [XmlElement(ElementName = "Value")]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
