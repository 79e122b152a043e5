/*
 * Classes that XmlSerializer maps to and from a settings document rooted at
 * BackupToolDomainExtenderSetting. The root holds a list of folder entries, a work folder, an
 * install folder and one block of constants. Every value is read as plain text, and an element
 * missing from the document leaves its property null.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BackupTool.Model
{
    /// <summary>
    /// The root element name must match exactly for deserialization; the element names inside come
    /// from each XmlElement attribute rather than the property names.
    /// </summary>
    [XmlRoot("BackupToolDomainExtenderSetting")]
    public class BackupToolDomainExtenderSetting
    {
        /// <summary>
        /// Null until set, so code reading the folder list must handle a document without
        /// TargetFileListFolders.
        /// </summary>
        private TargetFileList _targetFileListFolders;

        [XmlElement(ElementName = "TargetFileListFolders")]
        public TargetFileList TargetFileListFolders
        {
            get { return _targetFileListFolders; }
            set { _targetFileListFolders = value; }
        }
        private string _workFolder;

        [XmlElement(ElementName = "WorkFolder")]
        public string WorkFolder
        {
            get { return _workFolder; }
            set { _workFolder = value; }
        }
        private string _installFolder;

        [XmlElement(ElementName = "InstallFolder")]
        public string InstallFolder
        {
            get { return _installFolder; }
            set { _installFolder = value; }
        }
        private BackupConstant _backupConstants;

        [XmlElement(ElementName = "BackupConstant")]
        public BackupConstant BackupConstants
        {
            get { return _backupConstants; }
            set { _backupConstants = value; }
        }

    }

    /// <summary>
    /// TargetFileLists class    
    /// </summary>
    public class TargetFileList
    {
        private List<Folder> _folder;

        /// <summary>
        /// An XmlElement on a list makes each Folder element a direct, repeated child of
        /// TargetFileListFolders with no extra wrapper element. No Folder children leave the list
        /// null rather than empty.
        /// </summary>
        [XmlElement(Type = typeof(Folder), ElementName = "Folder")]
        public List<Folder> Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }
    }


    /// <summary>
    /// One folder entry with its Type, Role and Path elements.
    /// </summary>
    public class Folder
    {
        private string _type;

        [XmlElement(ElementName = "Type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _role;

        [XmlElement(ElementName = "Role")]
        public string Role
        {
            get { return _role; }
            set { _role = value; }
        }

        private string _path;

        [XmlElement(ElementName = "Path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

    }

    /// <summary>
    /// Holds the text values of the BackupConstant element, including the role names; nothing here
    /// checks or converts them.
    /// </summary>
    public class BackupConstant
    {
        private string _settingType;

        [XmlElement(ElementName = "SettingType")]
        public string SettingType
        {
            get { return _settingType; }
            set { _settingType = value; }
        }
        private string _logType;

        [XmlElement(ElementName = "LogType")]
        public string LogType
        {
            get { return _logType; }
            set { _logType = value; }
        }
        private string _dataType;

        [XmlElement(ElementName = "DataType")]
        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        private string _userRole;

        [XmlElement(ElementName = "UserRole")]
        public string UserRole
        {
            get { return _userRole; }
            set { _userRole = value; }
        }

        private string _maintenanceRole;

        [XmlElement(ElementName = "MaintenanceRole")]
        public string MaintenanceRole
        {
            get { return _maintenanceRole; }
            set { _maintenanceRole = value; }
        }

    }
}
