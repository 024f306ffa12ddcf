/*
 * Holds the data for one study: identifiers, patient names, dates, accession number, image count
 * and a status code. It is a plain object whose properties read and write their fields with no
 * checks.
 */
using System;

namespace Restore.Model
{
    public class Study
    {
        private string _studyID;
        public string StudyID
        {
            get { return _studyID; }
            set { _studyID = value; }
        }

        private string _studyInstanceUID;
        public string StudyInstanceUID
        {
            get { return _studyInstanceUID; }
            set { _studyInstanceUID = value; }
        }

        /// <summary>
        /// Stored in the field _psLID, and 0 when never set.
        /// </summary>
        private int _psLID;
        public int PerformedPsLID
        {
            get { return _psLID; }
            set { _psLID = value; }
        }

        /// <summary>
        /// A real DateTime, unlike StudyDate and StudyTime; when never set it is DateTime.MinValue.
        /// </summary>
        private DateTime _ppsStartDate;
        public DateTime PpsStartDate
        {
            get { return _ppsStartDate; }
            set { _ppsStartDate = value; }
        }

        private string _patientID;
        public string PatientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }

        private string _patientLID;
        public string PatientLID
        {
            get { return _patientLID; }
            set { _patientLID = value; }
        }

        private string _patientNameSingle;
        public string PatientNameSingle
        {
            get { return _patientNameSingle; }
            set { _patientNameSingle = value; }
        }

        private string _patientNameIdeo;
        public string PatientNameIdeo
        {
            get { return _patientNameIdeo; }
            set { _patientNameIdeo = value; }
        }

        private string _patientNamePhono;
        public string PatientNamePhono
        {
            get { return _patientNamePhono; }
            set { _patientNamePhono = value; }
        }

        /// <summary>
        /// Date and time stay as strings in whatever format the source gave, so sorting or
        /// comparing them is text-based unless they are converted.
        /// </summary>
        private string _studyDate;
        public string StudyDate
        {
            get { return _studyDate; }
            set { _studyDate = value; }
        }

        private string _studyTime;
        public string StudyTime
        {
            get { return _studyTime; }
            set { _studyTime = value; }
        }

        private string _accessionNo;
        public string AccessionNo
        {
            get { return _accessionNo; }
            set { _accessionNo = value; }
        }

        /// <summary>
        /// An int here, whereas StudyInstance keeps ImageCount as a string, so copying between the
        /// two needs a conversion.
        /// </summary>
        private int _imageCount;
        public int ImageCount
        {
            get { return _imageCount; }
            set { _imageCount = value; }
        }

        /// <summary>
        /// This class does not define what each status number means; the value is 0 when never set.
        /// </summary>
        private int _status;

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }



    }
}
