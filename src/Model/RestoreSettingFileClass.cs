/*
 * Maps a DICOM client settings XML file onto objects through XmlSerializer. The DicomClientSetting
 * root holds a list of DicomClient entries, and each entry gives one service's channel, AE titles,
 * network address, timeouts and encoding options. Element names come from the attributes, not from
 * the property names, so renaming a property still reads the same file. Apart from the channel
 * number, every value stays as raw text, which leaves parsing and range checks to the code that
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Restore.Model
{
    [XmlRoot("DicomClientSetting")]
    public class DicomClientSetting
    {
        private List<DicomClient> _dicomClient;
        /// <summary>
        /// With XmlElement on the list, each DicomClient element sits directly under the root, in
        /// document order, with no wrapping element.
        /// </summary>
        [XmlElement(Type = typeof(DicomClient), ElementName = "DicomClient")]
        public List<DicomClient> DicomClient
        {
            get { return _dicomClient; }
            set { _dicomClient = value; }
        }
    }

    public class DicomClient
    {
        private string _serviceName;
        [XmlElement(ElementName = "ServiceName")]
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        private int _channelNO;
        /// <summary>
        /// This is the only numeric field. XmlSerializer must parse its text as an int, so a
        /// non-numeric value makes deserialization throw, and a missing element leaves 0.
        /// </summary>
        [XmlElement(ElementName = "ChannelNo")]
        public int ChannelNo
        {
            get { return _channelNO; }
            set { _channelNO = value; }
        }

        private string _clientAE;
        [XmlElement(ElementName = "ClientAe")]
        public string ClientAe
        {
            get { return _clientAE; }
            set { _clientAE = value; }
        }
	
        private string _serverAE;
        [XmlElement(ElementName = "ServerAe")]
        public string ServerAe
        {
            get { return _serverAE; }
            set { _serverAE = value; }
        }
	
        /// <summary>
        /// The port is kept as text, so a value such as "104" is not checked as a number here.
        /// </summary>
        private string _port;
        [XmlElement(ElementName = "Port")]
        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }
	
        private string _ipAddress;
        [XmlElement(ElementName = "IpAddress")]
        public string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }
	
        private string _pDataReceiveTimeOut;
        /// <summary>
        /// The file element is PDataReceiveTimeout while the property name ends in TimeOut; only
        /// the attribute name has to match the file.
        /// </summary>
        [XmlElement(ElementName = "PDataReceiveTimeout")]
        public string PDataReceiveTimeOut
        {
            get { return _pDataReceiveTimeOut; }
            set { _pDataReceiveTimeOut = value; }
        }
	
        private string _associateTimeout;
        [XmlElement(ElementName = "AssociateTimeout")]
        public string AssociateTimeout
        {
            get { return _associateTimeout; }
            set { _associateTimeout = value; }
        }
	
        private string _afterSendAbortTimeout;
        [XmlElement(ElementName = "AfterSendAbortTimeout")]
        public string AfterSendAbortTimeout
        {
            get { return _afterSendAbortTimeout; }
            set { _afterSendAbortTimeout = value; }
        }
	
        private string _sendTimeout;
        [XmlElement(ElementName = "SendTimeout")]
        public string SendTimeout
        {
            get { return _sendTimeout; }
            set { _sendTimeout = value; }
        }
	
        private string _transferSyntax;
        [XmlElement(ElementName = "TransferSyntax")]
        public string TransferSyntax
        {
            get { return _transferSyntax; }
            set { _transferSyntax = value; }
        }
	
        /// <summary>
        /// Spelled CharactorCode in both the property and the element, and the element name must
        /// match the file exactly.
        /// </summary>
        private string _charactorCode;
        [XmlElement(ElementName = "CharactorCode")]
        public string CharactorCode
        {
            get { return _charactorCode; }
            set { _charactorCode = value; }
        }

        private string _overLapDelete;
        [XmlElement(ElementName = "OverLapDelete")]
        public string OverLapDelete
        {
            get { return _overLapDelete; }
            set { _overLapDelete = value; }
        }
    }
}
