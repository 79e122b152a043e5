/*
 * Data shapes for localized text: each LocalizeInfo pairs a key with its value plus font, link,
 * comment and number settings, and LocalizeDictionary holds the list of them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BackupTool.Model
{
    public class LocalizeInfo
    {
        public String Comment { get; set; }
        public String FontName { get; set; }
        public int FontSize { get; set; }
        public String Key { get; set; }
        public String Link { get; set; }
        public Int32 MaxNumber { get; set; }
        public String Value { get; set; }
    }

    public class LocalizeDictionary
    {
        public List<LocalizeInfo> LocalizeList { get; set; }
    }
}
