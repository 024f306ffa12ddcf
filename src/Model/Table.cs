/*
 * Describes an XML layout for XmlSerializer: a Table root holding repeated Row elements, each
 * holding repeated Item elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Restore.Model
{
    [XmlRoot("Table")]
    public class Table
    {
        #region fields and properties
            private List<Row> _rowList;

            /// <summary>
            /// Each Row is written as a sibling &lt;Row&gt; directly under &lt;Table&gt;, with no
            /// wrapping list element.
            /// </summary>
            [XmlElement(typeof(Row), ElementName = "Row")]
            public List<Row> Row
            {
                get { return _rowList; }
                set { _rowList = value; }
            }

        #endregion fields and properties
    }

    public class Row
    {
        #region fields and properties
            private List<Item> _itemList;

            /// <summary>
            /// Each Item is written as an element named ItemList, not Item.
            /// </summary>
            [XmlElement(typeof(Item), ElementName = "ItemList")]
            public List<Item> ItemList
            {
                get { return _itemList; }
                set { _itemList = value; }
            }

        #endregion fields and properties
    }
}
