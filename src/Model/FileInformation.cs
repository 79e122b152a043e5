/*
 * Plain data holders: a pair of source and relative paths, three on/off flags for kinds of files,
 * and a Table–Row–Item shape for XML serialization. Through the XmlRoot and XmlElement attributes,
 * a Table is written as a <Table> element holding one <Row> element per row. Each row holds one
 * <ItemList> element per Item, with <Key> and <Value> children.
 */
using System;
using System.Collections.Generic;

namespace BackupTool.Model
{
    public class FileInformation
    {
        /// <summary>
        /// Both paths start null, and the accessors store whatever they are given without checks.
        /// </summary>
        String _sourcepath;
        String _relativePath;
        /// <summary>
        /// 相対パス
        /// </summary>
        public String RelativePath
        {
            get { return _relativePath; }
            set { _relativePath = value; }
        }

        public String Sourcepath
        {
            get { return _sourcepath; }
            set { _sourcepath = value; }
        }
    }

    /// <summary>
    /// The three flags are independent of each other, and all start false.
    /// </summary>
    public class SetType
    {
        bool _settingFiles;
        public bool SettingFiles
        {
            get { return _settingFiles; }
            set { _settingFiles = value; }
        }
        bool _dataFiles;
        public bool DataFiles
        {
            get { return _dataFiles; }
            set { _dataFiles = value; }
        }
        bool _logFiles;
        public bool LogFiles
        {
            get { return _logFiles; }
            set { _logFiles = value; }
        }
    }
    [System.Xml.Serialization.XmlRoot("Table")]
    public class Table
    {
        /// <summary>
        /// Rowリストを取得、設定します
        /// </summary>
        List<Row> _rowList = null;
        /// <summary>
        /// Because XmlElement is on the list itself, rows appear as repeated elements directly
        /// under &lt;Table&gt;, with no wrapper element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Row), ElementName = "Row")]
        public List<Row> Row
        {
            get { return this._rowList; }
            set { this._rowList = value; }
        }
    }

    public class Row
    {
        /// <summary>
        /// Starts null, as the Table's row list does, so code reading a new Row must handle a null
        /// list.
        /// </summary>
        List<Item> _itemList = null;
        /// <summary>
        /// 列情報リストを取得、設定します。
        /// </summary>
        [System.Xml.Serialization.XmlElement(Type = typeof(Item),ElementName="ItemList")]
        public List<Item> ItemList
        {
            get { return this._itemList; }
            set { this._itemList = value; }
        }
    }
    /// <summary>
    /// Key valueセット
    /// </summary>
    public class Item
    {
        String _key;
        String _value;
        [System.Xml.Serialization.XmlElement(ElementName = "Key")]
        public String Key
        {
            get { return _key; }
            set { _key = value; }
        }
        [System.Xml.Serialization.XmlElement(ElementName = "Value")]
        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
