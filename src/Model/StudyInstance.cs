/*
 * A smaller, all-string view of a study: patient ID and name, date, time, accession number and
 * image count.
 */
namespace Restore.Model
{
    public class StudyInstance
    {
        private string _patientID;
        public string PatientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }

        private string _patientNameSingle;
        public string PatientNameSingle
        {
            get { return _patientNameSingle; }
            set { _patientNameSingle = value; }
        }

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
        /// Unlike Study.ImageCount, this is a string, so it can hold text that is not a number, and
        /// a count coming from Study must be converted to text first.
        /// </summary>
        private string _ImageCount;
        public string ImageCount
        {
            get { return _ImageCount; }
            set { _ImageCount = value; }
        }

    }
}
