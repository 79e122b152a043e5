/*
 * Holds one setting, the locale, as a string.
 */
using System;
using System.Xml.Serialization;

namespace BackupTool.Model
{
    public class PlatformSetting
    {
        public String Locale { get; set; }
    }
}
