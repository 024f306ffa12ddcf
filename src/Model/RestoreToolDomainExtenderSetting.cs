/*
 * Holds tool settings that XmlSerializer reads and writes. The root has install and work folder
 * strings and a list of target folder groups. Each group holds Folder entries with type, role,
 * name and path. The ElementName values, not the property names, set the XML tags, so changing one
 * stops existing files from mapping to that property.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Restore.Model
{
    public class RestoreToolDomainExtenderSetting
    {
        /// <summary>
        /// Starts as an empty list rather than null, so a new setting has a list that callers can
        /// add groups to. The setter can still replace it.
        /// </summary>
        private List<TargetFileListFolders> _targetFileListFolders =
            new List<TargetFileListFolders>();

        [XmlElement(ElementName = "TargetFileListFolders")]
        public List<TargetFileListFolders> TargetFileListFolders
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
    }


    public class TargetFileListFolders
    {

        private List<Folder> _folderList = new List<Folder>();
        /// <summary>
        /// With XmlElement on a list, each Folder is written straight under its group, with no
        /// wrapping element around the list.
        /// </summary>
        [XmlElement(ElementName = "Folder", Type = typeof(Folder))]
        public List<Folder> FolderList
        {
            set
            {
               this._folderList = value;
            }
            get
            {
              return  this._folderList;
            }
        }
    }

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

        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _name;

        [XmlElement(ElementName = "Path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
    }
}
