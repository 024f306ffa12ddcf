/*
 * Plain holders that describe one settings target. Setting names its type, name, role and path,
 * plus the services it covers. ServiceSetting pairs a service name with a channel number, the same
 * two values a DicomClient entry carries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Restore.Model
{
    public class Setting
    {
        private string _settingType;
        public string SettingType
        {
            get { return _settingType; }
            set { _settingType = value; }
        }

        private string _settingName;
        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }

        private string _settingRole;
        public string SettingRole
        {
            get { return _settingRole; }
            set { _settingRole = value; }
        }

        private string _settingPath;
        public string SettingPath
        {
            get { return _settingPath; }
            set { _settingPath = value; }
        }

        /// <summary>
        /// Null until assigned, because nothing in this class creates the list.
        /// </summary>
        private List<ServiceSetting> _serviceInfo;
        public List<ServiceSetting> ServiceInfo
        {
            get { return _serviceInfo; }
            set { _serviceInfo = value; }
        }
    }

    public class ServiceSetting
    {
        private string _serviceName;
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        private int _channelNo;
        public int ChannelNo
        {
            get { return _channelNo; }
            set { _channelNo = value; }
        }

        /// <summary>
        /// Sets both values at once. There is no parameterless constructor, so an instance can only
        /// be made through this one.
        /// </summary>
        public ServiceSetting(string serviceName, int channelNo)
        {
            this.ServiceName = serviceName;
            this.ChannelNo = channelNo;
        }
    }
}
