/*
 * Restores a chosen backup folder into the installed application: studies (database rows plus
 * image files), setting files, or patient data, depending on which check box the view model
 * reports. The constructor loads the localized text and the tool's role/type folder list, builds
 * the view and view model, and blocks in ShowDialog; the view model then calls back into the
 * internal methods. StartRestore runs worker_DoWork on a BackgroundWorker, which extracts the
 * matching zip into the browse folder, copies or merges its contents, advances ValueProgBar as it
 * goes, and deletes the extracted folder. Shared fields such as StudiesNotRestoredList,
 * restoreFlag and _restoreDBSuccess carry results from the worker to worker_RunWorkerCompleted,
 * which reports them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using Ionic.Zip;
using Restore.View;
using Restore.ViewModel;

namespace Restore.Model
{
    /// <summary>
    /// Model behind the restore dialog: it owns the view, the view model and the DBAccessor, and
    /// every file and database step of a restore goes through its methods.
    /// </summary>
    public class RestoreModel : RestoreViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Created in the constructor; SelectAll, DeSelectAll and CloseRestoreTool act on it
        /// directly rather than through the view model.
        /// </summary>
        private Restore.View.RestoreView _restoreView;
        /// <summary>
        /// Holds the browse path, the check-box state, the selected items and the progress values
        /// that every restore method reads and updates.
        /// </summary>
        private RestoreViewModel _restoreViewModel;
        /// <summary>
        /// Read once from RestoreToolDomainExtenderSetting.xml; supplies InstallFolder and the
        /// folder entries that Initialize, InitializeSettingList and InitializeFiles filter by role
        /// and type.
        /// </summary>
        private RestoreToolDomainExtenderSetting _restoreToolSetting;
        /// <summary>
        /// Progress maximum for setting and data restores; a study restore computes its own maximum
        /// in worker_DoWork instead.
        /// </summary>
        private const double ProgressMax = 7000;
        /// <summary>
        /// Only cleared at the start of RestoreStudy.
        /// </summary>
        private string _tempZipFile;
        /// <summary>
        /// Built with the view model; RestoreStudy and RestoreStudyDB read its ID lists and
        /// _ppsStatus after each database call.
        /// </summary>
        private DBAccessor _accessDB;
        /// <summary>
        /// Parent of the process's current directory at the time the model is built; every config,
        /// install and data path below is formed from it by string concatenation.
        /// </summary>
        private string _applicationRootPath = Path.GetFullPath("..");
        /// <summary>
        /// Set by RestoreStudyDB for the study in hand and read back by RestoreStudy to decide
        /// whether image files are copied; reset to false before each study.
        /// </summary>
        private bool restoreFlag;
        /// <summary>
        /// Written on the worker thread in the data branch and read in worker_RunWorkerCompleted;
        /// false only when the User-role patient XML was missing.
        /// </summary>
        private bool _restoreDBSuccess;

        #region "Collection Fields"

        private ObservableCollection<Setting> _settingListCollection = new ObservableCollection<Setting>();
        private List<StudyInstance> _studyInstanceIDList = new List<StudyInstance>();
        private ObservableCollection<Study> _studyList = new ObservableCollection<Study>();
        private ObservableCollection<Study> _tempStudyList = new ObservableCollection<Study>();
        
        #endregion
        #region "Object Fields"

        private Table PatientTableRead = new Table();
        private string _role = string.Empty;
        private DicomClientSetting sourceSetting = new DicomClientSetting();
        private DicomClientSetting targetSetting = new DicomClientSetting();
        /// <summary>
        /// Filled by RestoreStudyDB with one "studyID - reason" line per skipped study, cleared at
        /// the start of each study restore, and shown joined by new lines when the worker
        /// completes.
        /// </summary>
        private List<string> StudiesNotRestoredList = new List<string>();

        #endregion

        #region "string Fields"

        /// <summary>
        /// Relative to _applicationRootPath and starting with a backslash, so plain concatenation
        /// gives &lt;root&gt;\Data\Image; RestoreStudyFiles pairs each of these with the same-named
        /// folder in the backup.
        /// </summary>
        private string imageDestinationPath = "\\Data\\Image";
        private string autoProcDestinationPath = "\\Data\\Autoproc";
        private string displayDestinationPath = "\\Data\\Display";
        private string headerDestinationPath = "\\Data\\Header";
        private string pastImageDestinationPath = "\\Data\\PastImage";

        #endregion

        #endregion

        #region Public Properties

        public ObservableCollection<Setting> SettingListCollection
        {
            get
            {
                return _settingListCollection;
            }
            set
            {
                _settingListCollection = value;
                OnPropertyChanged("SettingListCollection");
            }
        }

        /// <summary>
        /// Unlike SettingListCollection it raises no change notification; worker_DoWork compares it
        /// with "User" to choose how patient data is restored.
        /// </summary>
        public string Role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds and shows the dialog; because ShowDialog blocks, the constructor returns only
        /// after the dialog closes.
        /// </summary>
        public RestoreModel(string role)
        {
            Role = role;

            // Settings are read before the view model exists because it is built with the
            // localized dictionary; a missing or unreadable settings file throws out of the
            // constructor before any window appears.
            LocalizeDictionary localDictionary = LoadSetting();
            DeserializeXMLFile();
            _restoreView = new Restore.View.RestoreView();
            _restoreViewModel = new Restore.ViewModel.RestoreViewModel(this, localDictionary);
            _restoreView.DataContext = _restoreViewModel;
            // Created after the view model it is given and before ShowDialog, so it is ready for
            // any restore started from the dialog.
            _accessDB = new DBAccessor(_applicationRootPath, _restoreViewModel);
            _restoreView.ShowDialog();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Method to Load the settings file of restore tool.
        /// </summary>
        /// <returns></returns>
        private LocalizeDictionary LoadSetting()
        {
            // The dictionary made here is replaced by the deserialized one, so the returned value
            // always comes from the language file.
            LocalizeDictionary localDictionary = new LocalizeDictionary();
            XmlSerializer platformSettingSerializer = new XmlSerializer(typeof(PlatformSetting));
            // PlatformSetting.xml is read first because its Locale names the language folder; e.g.
            // a Locale of "en" gives ...\Language\en\RestoreDomainExtender.xml.
            TextReader platformSettingReader = new StreamReader(_applicationRootPath + "\\Config\\System\\Platform\\System\\Platform\\PlatformSetting.xml");
            PlatformSetting platformSetting = (PlatformSetting)platformSettingSerializer.Deserialize(platformSettingReader);
            platformSettingReader.Close();
            string languageFilePath = _applicationRootPath + "\\Config\\System\\Platform\\System\\Language\\" + platformSetting.Locale + "\\RestoreDomainExtender.xml";
            FileStream file = null;
            XmlSerializer localDictionarySerializer = null;
            file = new FileStream(languageFilePath, FileMode.Open);
            localDictionarySerializer = new XmlSerializer(typeof(LocalizeDictionary));
            localDictionary = (LocalizeDictionary)localDictionarySerializer.Deserialize(file);
            file.Close();
            return localDictionary;
        }

        /// <summary>
        /// Method to Deserialize XML file.
        /// </summary>
        private void DeserializeXMLFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RestoreToolDomainExtenderSetting));
            // The settings file sits in the plugin folder under Bin rather than under Config;
            // FileMode.Open throws if it is missing, which ends the constructor.
            using (FileStream file = new FileStream(_applicationRootPath + "\\Bin\\Platform\\Applications\\Plugins\\DomainExtenders\\RestoreDomainExtender\\" + "RestoreToolDomainExtenderSetting" + ".xml", FileMode.Open))
            {
                _restoreToolSetting = (RestoreToolDomainExtenderSetting)serializer.Deserialize(file);
            }
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Method to show the folder dialog for selecting the Source Folder
        /// </summary>
        internal void ShowFolderDialog()
        {
            // Uses the WinForms folder picker; BrowsePath changes only when the user presses OK
            // with a non-empty path.
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
            {
                this._restoreViewModel.BrowsePath = folderBrowserDialog.SelectedPath;
            }
            // Progress is reset even when the dialog is cancelled.
            Reset();
        }

        /// <summary>
        /// Method to close the application.
        /// </summary>
        internal void CloseRestoreTool()
        {
            _restoreView.Close();
        }

        /// <summary>
        /// Method to Select all the Items in the List.
        /// </summary>
        internal void SelectAll()
        {
            this._restoreView.StudyListView.SelectAll();
        }

        /// <summary>
        /// Method to unselect all the items in the List View.
        /// </summary>
        internal void DeSelectAll()
        {
            this._restoreView.StudyListView.UnselectAll();

        }

        /// <summary>
        /// Method to start the restore.
        /// </summary>
        internal void StartRestore()
        {
            // Starting a restore is the same as starting the worker; every branch of the restore
            // runs inside worker_DoWork.
            IncrementProgressBackgroundWorker();
        }

        /// <summary>
        /// Method to do the Progress Bar
        /// </summary>
        internal void IncrementProgressBackgroundWorker()
        {
            // IsInProgress is checked and set on the calling thread before the worker starts, so a
            // second start while one is running returns without doing anything.
            if (_restoreViewModel.IsInProgress) return;
            Reset();
            this._restoreViewModel.IsInProgress = true;
            // A new BackgroundWorker is made for each restore; DoWork runs on a thread-pool thread
            // and RunWorkerCompleted is raised when it ends, even when it throws.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Method to handle the Worker Run Completed Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the study branch fills StudiesNotRestoredList, so skipped studies are shown
            // only after a study restore, and only when at least one was skipped.
            if (this._restoreViewModel.IsStudyChecked)
            {
                string studiesNotRestored = string.Join(System.Environment.NewLine, StudiesNotRestoredList);
                if (!string.IsNullOrEmpty(studiesNotRestored))
                {
                    MessageBox.Show(studiesNotRestored, _restoreViewModel.RestoreMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }

            // _restoreDBSuccess is false only when the User-role patient XML or its folder was not
            // found.
            if (this._restoreViewModel.IsDataChecked && !_restoreDBSuccess)
            {
                MessageBox.Show(_restoreViewModel.PatientTblXmlNotFoundMessage, _restoreViewModel.RestoreMessageBoxTitle, MessageBoxButton.OK);
            }
            this._restoreViewModel.IsInProgress = false;
            // An exception thrown in worker_DoWork arrives here as e.Error and its message
            // replaces the completion text; the messages above are still shown first.
            MessageBox.Show(e.Error == null ? this._restoreViewModel.RestoreCompletedMessage : e.Error.Message, this._restoreViewModel.RestoreMessageBoxTitle, MessageBoxButton.OK);
            // Progress goes back to Min and the controls are re-enabled only after the user closes
            // the last message box.
            Reset();
            _restoreViewModel.EnableControls();
        }

        /// <summary>
        /// Method to Reset the ranges for Progress Bar.
        /// </summary>
        internal void Reset()
        {
            // Min and Max live on the view model; only the current value is moved back here.
            this._restoreViewModel.ValueProgBar = this._restoreViewModel.Min;
        }

        /// <summary>
        /// Method to handle the Worker Do Work Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exactly one branch runs, checked in the order study, setting, data, so if more than
            // one flag is set the earlier one wins.
            string type = string.Empty;
            _restoreViewModel.Max = 0;

            if (_restoreViewModel.IsStudyChecked)
            {
                type = "ImageFiles";
                // The maximum grows with the selection: e.g. 3 selected studies give 400 + 3 * 5 =
                // 415. AdjustValue then fills the bar to that value whatever count the steps
                // reached.
                _restoreViewModel.Max = 400 + (_restoreViewModel.SelectedIndexList.Count * 5);
                RestoreStudy(_restoreViewModel.BrowsePath, _restoreViewModel.SelectedIndexList);
                AdjustValue();
            }
            else if (_restoreViewModel.IsSettingChecked)
            {
                type = "SettingFiles";
                _restoreViewModel.Max = ProgressMax;
                // Settings use the fixed ProgressMax; the extraction, file copies and DICOM merges
                // all happen inside this call.
                InitializeSelectedSetting(this._role, type, _restoreViewModel.SelectedIndexList);
                AdjustValue();
            }
            else if (_restoreViewModel.IsDataChecked)
            {
                // Set before the branch so that the non-User path, which reports no result, counts
                // as success.
                _restoreDBSuccess = true;
                type = "DataFiles";
                // DataFiles.zip is extracted into the browse folder itself, giving
                // BrowsePath\DataFiles, which both role branches read from and which is deleted
                // below.
                ExtractAll(_restoreViewModel.BrowsePath, _restoreViewModel.BrowsePath, "DataFiles.zip");
                if (Role == "User")
                {
                    _restoreViewModel.Max = ProgressMax;
                    // The User role restores PATIENT_TBL from the extracted XML; any other role
                    // hands the extracted DB folder to the DBAccessor instead.
                    _restoreDBSuccess = RestorePatientXML();
                    AdjustValue();
                }
                else
                {
                    _restoreViewModel.Max = ProgressMax;
                    _accessDB.RestorePatientTableFromLocalDB(_restoreViewModel.BrowsePath + "\\DataFiles\\Data\\DB");
                    AdjustValue();
                }

                // The extracted copy is removed so the browse folder holds only the backup
                // archives again; an exception earlier in the branch skips this step.
                if (Directory.Exists(_restoreViewModel.BrowsePath + "\\DataFiles"))
                {
                    Directory.Delete(_restoreViewModel.BrowsePath + "\\DataFiles", true);
                }
            }
        }

        /// <summary>
        /// Method to Deserialize the Dicom Xml.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private DicomClientSetting DeserializeDicomXml(string filepath)
        {
            XmlSerializer DicomSerial = new XmlSerializer(typeof(DicomClientSetting));
            // FileMode.Open throws FileNotFoundException for a missing file, which
            // RestoreDicomSettings catches.
            FileStream DicomFile = new FileStream(filepath, FileMode.Open);
            DicomClientSetting dicomClientSetting = (DicomClientSetting)DicomSerial.Deserialize(DicomFile);
            DicomFile.Close();
            return dicomClientSetting;
        }

        /// <summary>
        /// Method to Serialize the Dicom Xml.
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="dicomClientSetting"></param>
        private void SerializeDicomXml(string filepath, DicomClientSetting dicomClientSetting)
        {
            XmlSerializer DicomSerial = new XmlSerializer(typeof(DicomClientSetting));
            // StreamWriter replaces the whole file; entries are written in the order DicomClient
            // holds after the merge.
            StreamWriter DicomWriter = new StreamWriter(filepath);
            DicomSerial.Serialize(DicomWriter, dicomClientSetting);
            DicomWriter.Close();
        }

        /// <summary>
        /// Method to Restore the Dicom Xml values.
        /// </summary>
        /// <param name="sourcePath"></param>
        private void RestoreDicomSettings(string sourcePath)
        {
            try
            {
                // Both files are read fresh on every call, so repeated calls build on what the
                // previous call wrote to Client.xml.
                sourceSetting = DeserializeDicomXml(sourcePath);
                targetSetting = DeserializeDicomXml(_applicationRootPath + "\\Config\\System\\DICOMGW\\Client.xml");

                // Every selected setting's services are merged on each call, not only those of the
                // setting whose CSV named this Client.xml; settings other than the five named in
                // InitializeSettingList carry an empty ServiceInfo and change nothing.
                foreach (Setting item in _restoreViewModel.SelectedIndexList)
                {
                    if (item.ServiceInfo.Count > 0)
                    {
                        foreach (ServiceSetting serviceNode in item.ServiceInfo)
                        {
                            // Finds the index of the first entry whose ServiceName and ChannelNo
                            // both match; DefaultIfEmpty(-1) turns no match into -1. E.g. for
                            // ("printscu", 2) matching only the third entry, the result is 2.
                            int sourcePosition = sourceSetting.DicomClient
                                .Select((value, index) => new { ItemName = value.ServiceName, ChannelNo = value.ChannelNo, Position = index })
                                .Where(ite => ite.ItemName == serviceNode.ServiceName && ite.ChannelNo == serviceNode.ChannelNo)
                                .Select(ite => ite.Position).DefaultIfEmpty(-1).First();

                            int targetPosition = targetSetting.DicomClient
                                .Select((value, index) => new { ItemName = value.ServiceName, ChannelNo = value.ChannelNo, Position = index })
                                .Where(ite => ite.ItemName == serviceNode.ServiceName && ite.ChannelNo == serviceNode.ChannelNo)
                                .Select(ite => ite.Position).DefaultIfEmpty(-1).First();

                            // A service that either Client.xml lacks is left as it is.
                            if (sourcePosition < 0 || targetPosition < 0)
                            {
                                continue;
                            }

                            // Replacing at the same index keeps every other entry and the order of
                            // the target file; only the matched entry takes the backup's values.
                            targetSetting.DicomClient.RemoveAt(targetPosition);
                            targetSetting.DicomClient.Insert(targetPosition, sourceSetting.DicomClient[sourcePosition]);

                        }
                    }
                }
                // Written only after all selected settings are merged; an exception anywhere
                // before this leaves Client.xml untouched, and the catch keeps it from reaching
                // the worker.
                SerializeDicomXml(_applicationRootPath + "\\Config\\System\\DICOMGW\\Client.xml", targetSetting);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to Restore the Patient Xml values.
        /// </summary>
        private bool RestorePatientXML()
        {
            try
            {
                DataSet dataset = new DataSet();
                // XmlReadMode.ReadSchema uses the schema stored in the file, so column types come
                // from the backup; only the first table is passed on.
                dataset.ReadXml(_restoreViewModel.BrowsePath + "\\DataFiles\\" + "PATIENT_TBL.xml", XmlReadMode.ReadSchema);
                DataTable datatable = dataset.Tables[0];

                // The three steps added here are small next to ProgressMax; AdjustValue fills the
                // rest afterwards.
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.RestorePatientDB(datatable, "PATIENT_TBL");

                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 2;
                return true;
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                return false;

            }
        }

        /// <summary>
        /// Method to Restore the Setting file according to the role and type.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="type"></param>
        internal void Initialize(string role, string type)
        {
            // Walks every folder entry in the tool settings and restores those whose Role and Type
            // both equal the arguments, using the entry's Path as the folder of CSV lists.
            foreach (TargetFileListFolders targetFolders in _restoreToolSetting.TargetFileListFolders)
            {
                foreach (Folder folder in targetFolders.FolderList)
                {
                    if (folder.Role == role && folder.Type == type)
                    {
                        InitializeFiles(folder.Path, type);
                    }
                }
            }
        }

        /// <summary>
        /// Method which fills the progress bar up to its maximum when the Progress hasn't reached it.
        /// </summary>
        public void AdjustValue()
        {
            // Jumps the bar to Max when the counted steps fell short and leaves a value already at
            // or above Max alone; e.g. ValueProgBar 37 with Max 7000 gives 7000.
            _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar < _restoreViewModel.Max ? _restoreViewModel.Max : _restoreViewModel.ValueProgBar;
        }

        /// <summary>
        /// A Method for Intializing the Selected setting from List View
        /// </summary>
        /// <param name="role"></param>
        /// <param name="type"></param>
        /// <param name="selectedSettingList"></param>
        internal void InitializeSelectedSetting(string role, string type, List<object> selectedSettingList)
        {
            // SettingFiles.zip is extracted under BrowsePath, and InitializeFiles reads backups
            // from BrowsePath\<type>, so the archive's files must sit under a top folder named
            // like type.
            ExtractAll(_restoreViewModel.BrowsePath, _restoreViewModel.BrowsePath, "SettingFiles.zip");
            // Each item is cast to Setting, so the selected list must hold only Setting objects as
            // built by InitializeSettingList.
            foreach (Setting setting in selectedSettingList)
            {
                InitializeFiles(setting.SettingPath, type);
            }
            // Deleting BrowsePath\<type> removes the extracted copy; an exception in
            // InitializeFiles throws before this and leaves it in place.
            if (Directory.Exists(_restoreViewModel.BrowsePath + "\\" + type))
            {
                Directory.Delete(_restoreViewModel.BrowsePath + "\\" + type, true);
            }
        }

        /// <summary>
        /// A Method for selected Setting List View with the Objects of Part Name, Role, Type, Path.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="type"></param>
        internal void InitializeSettingList(string role, string type)
        {

            // Clearing first means the list only ever shows the folders for the current role and
            // type.
            _restoreViewModel.SettingListCollection.Clear();

            foreach (TargetFileListFolders targetFolders in _restoreToolSetting.TargetFileListFolders)
            {
                foreach (Folder folder in targetFolders.FolderList)
                {
                    if (folder.Role == role && folder.Type == type)
                    {
                        // Each matching folder entry becomes one Setting; its Path is later handed
                        // to InitializeFiles as the folder of CSV lists.
                        Setting setting = new Setting();
                        setting.SettingName = folder.Name;
                        setting.SettingRole = folder.Role;
                        setting.SettingType = folder.Type;
                        setting.SettingPath = folder.Path;
                        setting.ServiceInfo = new List<ServiceSetting>();

                        // The five known names get the ServiceName and channel pairs that
                        // RestoreDicomSettings copies from the backup Client.xml; any other name
                        // keeps an empty list, so no DICOM entries are merged for it. E.g. PRINTER
                        // adds channels 1 to 3 of both printscu and printnevent.
                        switch (setting.SettingName)
                        {
                            case "RIS-IN":
                                setting.ServiceInfo.Add(new ServiceSetting("mwmscu", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("mwmscu", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("detachscuget", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("detachscuget", 2));
                                break;
                            case "RIS-OUT":
                                setting.ServiceInfo.Add(new ServiceSetting("mppsscu", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("mppsscu", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("detachscuput", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("detachscuput", 2));
                                break;
                            case "PRINTER":
                                setting.ServiceInfo.Add(new ServiceSetting("printscu", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("printscu", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("printscu", 3));
                                setting.ServiceInfo.Add(new ServiceSetting("printnevent", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("printnevent", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("printnevent", 3));
                                break;
                            case "HOST":
                                setting.ServiceInfo.Add(new ServiceSetting("scscuput", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuput", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuput", 3));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuput", 4));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuput", 5));
                                setting.ServiceInfo.Add(new ServiceSetting("storagescu", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("storagescu", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("storagescu", 3));
                                setting.ServiceInfo.Add(new ServiceSetting("storagescu", 4));
                                setting.ServiceInfo.Add(new ServiceSetting("storagescu", 5));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuget", 1));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuget", 2));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuget", 3));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuget", 4));
                                setting.ServiceInfo.Add(new ServiceSetting("scscuget", 5));
                                break;
                            case "MEDIA":
                                setting.ServiceInfo.Add(new ServiceSetting("mediascu", 1));
                                break;
                            default:
                                break;
                        }
                        this._restoreViewModel.SettingListCollection.Add(setting);
                        this._restoreViewModel.SettingListCollection = _restoreViewModel.SettingListCollection;
                    }
                }
            }
        }

        /// <summary>
        /// Method to Intialize the Setting Files.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="type"></param>
        private void InitializeFiles(string path, string type)
        {
            // The setting path is relative to InstallFolder; only *.csv files directly in that
            // folder are read, not those in subfolders.
            path = _restoreToolSetting.InstallFolder + '\\' + path;
            string[] csvFiles = Directory.GetFiles(path, "*" + ".csv");
            foreach (string csvFile in csvFiles)
            {
                using (StreamReader setReader = new StreamReader(csvFile))
                {
                    while (!setReader.EndOfStream)
                    {
                        // Each line must have at least two comma-separated fields, kind then
                        // relative path; a shorter line throws IndexOutOfRangeException. E.g.
                        // "F,Config\A.xml" with type SettingFiles gives kind "F", installed
                        // InstallFolder\Config\A.xml and backup
                        // BrowsePath\SettingFiles\Config\A.xml.
                        string line = setReader.ReadLine();
                        string[] fields = line.Split(',');
                        string kind = fields[0];
                        string installedPath = _restoreToolSetting.InstallFolder + '\\' + fields[1];
                        string backupPath = _restoreViewModel.BrowsePath + '\\' + type + '\\' + fields[1];

                        // Any backup path containing Client.xml, in any folder, is merged entry by
                        // entry through RestoreDicomSettings instead of being copied over.
                        if (backupPath.Contains("Client.xml"))
                        {
                            RestoreDicomSettings(backupPath);
                        }
                        else
                        {
                            // Kind is compared in lower case: f overwrites a single file, d copies
                            // a whole folder tree, and any other kind is skipped.
                            switch (kind.ToLower())
                            {
                                case "f":
                                    OverWriteSettings(backupPath, installedPath);
                                    break;
                                case "d":
                                    DirectoryInfo diSource = new DirectoryInfo(backupPath);
                                    DirectoryInfo diDestination = new DirectoryInfo(installedPath);

                                    OverWriteAllSettings(diSource, diDestination);
                                    break;
                                default:
                                    break;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to overwrite the settings.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        private void OverWriteSettings(string source, string destination)
        {
            // Only FileNotFoundException is caught here; any other IO or access error propagates
            // to the worker and ends the restore with e.Error.
            try
            {
                // The install's file is deleted only when the backup holds one to put in its place.
                if (File.Exists(destination) && File.Exists(source))
                {
                    // Clearing the attributes first lets a read-only installed file be deleted.
                    File.SetAttributes(destination, FileAttributes.Normal);
                    File.Delete(destination);
                    File.Copy(source, destination);
                }
                // The step is counted even when nothing was copied.
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
            }
            catch (FileNotFoundException)
            {
            }
        }

        /// <summary>
        /// Method to overwrite all the settings which are selected
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void OverWriteAllSettings(DirectoryInfo source, DirectoryInfo target)
        {
            // Any exception ends the copy at that point without reaching the caller; files copied
            // before it stay in place.
            try
            {
                // Missing target folders are created, so a d entry can restore a folder that the
                // install lacks.
                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }
                foreach (FileInfo fi in source.GetFiles())
                {
                    if (fi.Exists)
                    {
                        // Files with the same name are overwritten; files present only in the
                        // target are left, so the result is a merge rather than a mirror of the
                        // backup.
                        fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                    }
                    _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
                }
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    // CreateSubdirectory returns the existing folder when it is already there, and
                    // the recursion repeats the copy one level down.
                    DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                    OverWriteAllSettings(diSourceSubDir, nextTargetSubDir);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to Extract all the Zip Files in the Directory
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="workFolder"></param>
        /// <param name="zipFileName"></param>
        private void ExtractAll(string sourcePath, string workFolder, string zipFileName)
        {
            // Any exception, including an unreadable archive, ends extraction without reaching the
            // caller, which goes on with whatever had been extracted.
            try
            {
                if (Directory.Exists(sourcePath))
                {
                    string[] listOfFiles = Directory.GetFiles(sourcePath);

                    foreach (string zipFile in listOfFiles)
                    {
                        // Matches with Contains over the full path, so every file in sourcePath
                        // whose path includes zipFileName is extracted in turn; e.g. both
                        // X\SettingFiles.zip and X\OldSettingFiles.zip match "SettingFiles.zip".
                        if (zipFile.Contains(zipFileName))
                        {
                            using (ZipFile zipObj = ZipFile.Read(zipFile))
                            {
                                foreach (var e in zipObj)
                                {
                                    // Entries overwrite whatever is already in workFolder;
                                    // progress rises by one per entry.
                                    e.Extract(workFolder, ExtractExistingFileAction.OverwriteSilently);
                                    _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to Get the List of the Study Instance UID.
        /// </summary>
        /// <param name="sourcePath"></param>
        internal void GetStudyList(string sourcePath)
        {
            try
            {
                // The list is cleared up front, so a missing StudyInfo.zip or a failure further on
                // leaves it empty or partly filled.
                _restoreViewModel.StudyListCollection.Clear();

                ZipFile zipFile;
                string filename = string.Empty;
                filename = sourcePath + "\\StudyInfo.zip";

                if (File.Exists(filename))
                {
                    using (zipFile = ZipFile.Read(filename))
                    {
                        // StudyInfo is extracted into sourcePath and not deleted; RestoreStudyDB
                        // later reads BrowsePath\StudyInfo\PATIENT_TBL.xml from it, so this must
                        // run for the same folder before a study restore.
                        zipFile.ExtractAll(sourcePath, ExtractExistingFileAction.OverwriteSilently);
                    }


                    string fullName;
                    FileInfo[] filesArray;
                    DirectoryInfo directoryInfo = new DirectoryInfo(sourcePath + "\\StudyInfo");
                    filesArray = directoryInfo.GetFiles("*.xml");

                    foreach (FileInfo file in filesArray)
                    {
                        // PATIENT_TBL.xml is skipped because every other XML here is read as a
                        // table of study rows.
                        if (file.Name != "PATIENT_TBL.xml")
                        {
                            DataTable table = new DataTable();
                            table.ReadXml(file.FullName);
                            foreach (DataRow dataRow in table.Rows)
                            {
                                fullName = string.Empty;
                                Study restoreStudy = new Study();
                                // DBNull columns become empty strings or 0; a missing column
                                // throws, and the catch ends the listing with the rows added so
                                // far.
                                restoreStudy.StudyInstanceUID = dataRow["STUDY_INSTANCE_UID"] == DBNull.Value ? string.Empty : dataRow["STUDY_INSTANCE_UID"].ToString();
                                restoreStudy.StudyID = dataRow["STUDY_ID"] == DBNull.Value ? string.Empty : dataRow["STUDY_ID"].ToString();
                                restoreStudy.PatientID = dataRow["PATIENT_ID"] == DBNull.Value ? string.Empty : dataRow["PATIENT_ID"].ToString();
                                restoreStudy.PatientLID = dataRow["PATIENT_LID"] == DBNull.Value ? string.Empty : dataRow["PATIENT_LID"].ToString();
                                restoreStudy.PatientNameSingle = dataRow["PATIENT_NAME_SINGLE"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_SINGLE"].ToString();
                                restoreStudy.PatientNameIdeo = dataRow["PATIENT_NAME_IDEO"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_IDEO"].ToString();
                                restoreStudy.PatientNamePhono = dataRow["PATIENT_NAME_PHONO"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_PHONO"].ToString();

                                // Joins the non-empty parts with '=' in the order
                                // PatientNameSingle, PatientNameIdeo, PatientNamePhono: e.g. "A",
                                // "", "C" gives "A=C", and all three empty gives an empty string.
                                if (!string.IsNullOrEmpty(restoreStudy.PatientNameSingle))
                                {
                                    fullName = restoreStudy.PatientNameSingle;
                                    if (!string.IsNullOrEmpty(restoreStudy.PatientNameIdeo))
                                    {
                                        fullName = fullName + "=" + restoreStudy.PatientNameIdeo;
                                    }
                                    if (!string.IsNullOrEmpty(restoreStudy.PatientNamePhono))
                                    {
                                        fullName = fullName + "=" + restoreStudy.PatientNamePhono;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(restoreStudy.PatientNameIdeo))
                                {
                                    fullName = restoreStudy.PatientNameIdeo;
                                    if (!string.IsNullOrEmpty(restoreStudy.PatientNamePhono))
                                    {
                                        fullName = fullName + "=" + restoreStudy.PatientNamePhono;
                                    }
                                }
                                else
                                {
                                    fullName = restoreStudy.PatientNamePhono;
                                }
                                // PatientNameSingle is overwritten with the combined name, so the
                                // Study no longer holds the original single value.
                                restoreStudy.PatientNameSingle = fullName;
                                // The format strings apply only when the column holds a DateTime,
                                // and '/' there is the culture's date separator; a string column
                                // is shown unchanged.
                                restoreStudy.StudyDate = dataRow["STUDY_DATE"] == DBNull.Value ? string.Empty : string.Format("{0:yyyy/MM/dd}", dataRow["STUDY_DATE"]);
                                restoreStudy.StudyTime = dataRow["STUDY_TIME"] == DBNull.Value ? string.Empty : string.Format("{0:HH:mm:ss}", dataRow["STUDY_TIME"]);
                                restoreStudy.AccessionNo = dataRow["ACCESSION_NO"] == DBNull.Value ? string.Empty : dataRow["ACCESSION_NO"].ToString();
                                restoreStudy.ImageCount = dataRow["READED_IMAGE_COUNT"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["READED_IMAGE_COUNT"]);
                                restoreStudy.Status = dataRow["STATUS"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["STATUS"]);

                                // Only rows whose STATUS equals 4 are listed; every other row is
                                // dropped.
                                if (restoreStudy.Status == 4)
                                {
                                    _restoreViewModel.StudyListCollection.Add(restoreStudy);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to restore the Study.
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="selectedStudyList"></param>
        private void RestoreStudy(string sourcePath, List<object> selectedStudyList)
        {
            string zipFilePath = string.Empty;
            _tempZipFile = string.Empty;
            StudiesNotRestoredList.Clear();
            // A restore that stopped on an error left its IDs behind.
            ClearIDList();
            // Each item is cast to Study, so the selection must come from StudyListCollection.
            foreach (Study restoreStudy in selectedStudyList)
            {
                restoreFlag = false;
                // The archive is <sourcePath>\<StudyInstanceUID>.zip; a missing or unreadable
                // archive throws, which stops the loop and reaches the completed handler as
                // e.Error, leaving later studies unrestored.
                zipFilePath = sourcePath + '\\' + restoreStudy.StudyInstanceUID + ".zip";
                using (ZipFile zipObj = ZipFile.Read(zipFilePath))
                {
                    foreach (var e in zipObj)
                    {
                        // Entries are extracted into sourcePath itself; the calls below read
                        // sourcePath\<StudyInstanceUID>, so the archive must hold that top folder.
                        e.Extract(sourcePath, ExtractExistingFileAction.OverwriteSilently);
                        _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
                    }
                }
                RestoreStudyDB(sourcePath + '\\' + restoreStudy.StudyInstanceUID, restoreStudy.StudyInstanceUID, restoreStudy.StudyID, restoreStudy.PatientLID, restoreStudy.PatientID);
                // Files are copied only for a study whose rows were written, using the old and new
                // ExposeImageInfo ID lists as they stand on _accessDB after RestoreStudyDB.
                if (restoreFlag && _accessDB._ppsStatus > 1)
                {
                    RestoreStudyFiles(sourcePath + '\\' + restoreStudy.StudyInstanceUID, _accessDB._oldExposeImageInfoLID, _accessDB._newExposeImageInfoLID);
                }

                // The lists are cleared before the next study so its images are not renamed with
                // this study's IDs; the extracted folder is then removed.
                ClearIDList();
                Directory.Delete(sourcePath + '\\' + restoreStudy.StudyInstanceUID, true);
            }
        }

        /// <summary>
        /// Method to Clear the list of IDs
        /// </summary>
        private void ClearIDList()
        {
            // Empties all eight old/new ID lists on _accessDB; RestoreStudy calls this before its
            // loop and after each study, so every study starts with empty lists.
            _accessDB._oldPerformedSeriesSQLID.Clear();
            _accessDB._oldPerformedCodeSQLID.Clear();
            _accessDB._oldExposureKeyLID.Clear();
            _accessDB._oldExposeImageInfoLID.Clear();
            _accessDB._newExposeImageInfoLID.Clear();
            _accessDB._newExposureKeyLID.Clear();
            _accessDB._newPerformedCodeSQLID.Clear();
            _accessDB._newPerformedSeriesSQLID.Clear();
        }

        /// <summary>
        /// Method to restore the study DB
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="studyInstanceID"></param>
        /// <param name="studyID"></param>
        /// <param name="patientLID"></param>
        /// <param name="patientID"></param>
        private void RestoreStudyDB(string sourcePath, string studyInstanceID, string studyID, string patientLID, string patientID)
        {
            // PATIENT_TBL.xml comes from the StudyInfo folder extracted by GetStudyList and is
            // shared by all studies; the other tables come from this study's extracted folder.
            string patientTablePath = _restoreViewModel.BrowsePath + "\\StudyInfo\\PATIENT_TBL.xml";
            string performedProcedureStepTablePath = sourcePath + "\\PERFORMED_PROCEDURE_STEP_TBL.xml";
            string performedSeriesTablePath = sourcePath + "\\PERFORMED_SERIES_SQ_TBL.xml";
            string performedCodeTablePath = sourcePath + "\\PERFORMED_CODE_SQ_TBL.xml";
            string exposureKeyTablePath = sourcePath + "\\EXPOSURE_KEY_TBL.xml";
            string exposeImageInfoTablePath = sourcePath + "\\EXPOSE_IMAGE_INFO_TBL.xml";

            // IsNewStudy sets restoreFlag, and _ppsStatus is read right after it; rows are written
            // only for a new study whose _ppsStatus is above 1.
            restoreFlag = _accessDB.IsNewStudy(performedProcedureStepTablePath, "PERFORMED_PROCEDURE_STEP_TBL");
            if (restoreFlag && _accessDB._ppsStatus > 1)
            {
                // The patient row goes first, then the step, series, code, exposure-key and
                // image-info tables, each followed by one progress step, six in all.
                _accessDB.XMLToPatientDB(patientTablePath, "PATIENT_TBL", patientLID, patientID, studyID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.XMLToDB(performedProcedureStepTablePath, "PERFORMED_PROCEDURE_STEP_TBL", studyInstanceID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.XMLToDB(performedSeriesTablePath, "PERFORMED_SERIES_SQ_TBL", studyInstanceID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.XMLToDB(performedCodeTablePath, "PERFORMED_CODE_SQ_TBL", studyInstanceID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.XMLToDB(exposureKeyTablePath, "EXPOSURE_KEY_TBL", studyInstanceID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;

                _accessDB.XMLToDB(exposeImageInfoTablePath, "EXPOSE_IMAGE_INFO_TBL", studyInstanceID);
                _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
            }
            else if (!restoreFlag)
            {
                this.StudiesNotRestoredList.Add(studyID + " - " + _restoreViewModel.StudyAlreadyExistMessage);
            }
            else
            {
                // New studies with status 0 or 1 get a fixed English reason; a negative status
                // adds no message at all.
                switch (_accessDB._ppsStatus)
                {
                    case 0:
                        this.StudiesNotRestoredList.Add(studyID + " - " + "Image not Exposed");
                        break;
                    case 1:
                        this.StudiesNotRestoredList.Add(studyID + " - " + "Study In-Progress");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Method to restore the study Files.
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="oldExposeImageInfoList"></param>
        /// <param name="newExposeImageInfoList"></param>
        private void RestoreStudyFiles(string sourcePath, List<string> oldExposeImageInfoList, List<string> newExposeImageInfoList)
        {
            // Each of the five backup folders maps to the same-named folder under <root>\Data;
            // each subfolder one level down is copied by StudyFileCopy into a subfolder of the
            // same name.
            string imageSourcePath = sourcePath + "\\" + "Image";
            string autoProcSourcePath = sourcePath + "\\" + "Autoproc";
            string displaySourcePath = sourcePath + "\\" + "Display";
            string headerSourcePath = sourcePath + "\\" + "Header";
            string pastImageSourcePath = sourcePath + "\\" + "PastImage";

            if (Directory.Exists(imageSourcePath))
            {
                DirectoryInfo dirPatient = new DirectoryInfo(imageSourcePath);
                foreach (System.IO.DirectoryInfo directoryInfo in dirPatient.GetDirectories())
                {
                    StudyFileCopy(directoryInfo, _applicationRootPath + imageDestinationPath, oldExposeImageInfoList, newExposeImageInfoList);
                }
            }
            // One progress step per category is added whether or not the folder existed, so each
            // study always adds five here.
            _restoreViewModel.ValueProgBar += 1;


            if (Directory.Exists(autoProcSourcePath))
            {
                DirectoryInfo dirPatient = new DirectoryInfo(autoProcSourcePath);
                foreach (System.IO.DirectoryInfo directoryInfo in dirPatient.GetDirectories())
                {
                    StudyFileCopy(directoryInfo, _applicationRootPath + autoProcDestinationPath, oldExposeImageInfoList, newExposeImageInfoList);
                }
            }
            _restoreViewModel.ValueProgBar += 1;

            if (Directory.Exists(displaySourcePath))
            {
                DirectoryInfo dirPatient = new DirectoryInfo(displaySourcePath);
                foreach (System.IO.DirectoryInfo directoryInfo in dirPatient.GetDirectories())
                {
                    StudyFileCopy(directoryInfo, _applicationRootPath + displayDestinationPath, oldExposeImageInfoList, newExposeImageInfoList);
                }
            }
            _restoreViewModel.ValueProgBar += 1;

            if (Directory.Exists(headerSourcePath))
            {
                DirectoryInfo dirPatient = new DirectoryInfo(headerSourcePath);
                foreach (System.IO.DirectoryInfo directoryInfo in dirPatient.GetDirectories())
                {
                    StudyFileCopy(directoryInfo, _applicationRootPath + headerDestinationPath, oldExposeImageInfoList, newExposeImageInfoList);
                }
            }
            _restoreViewModel.ValueProgBar += 1;

            if (Directory.Exists(pastImageSourcePath))
            {
                DirectoryInfo dirPatient = new DirectoryInfo(pastImageSourcePath);
                foreach (System.IO.DirectoryInfo directoryInfo in dirPatient.GetDirectories())
                {
                    StudyFileCopy(directoryInfo, _applicationRootPath + pastImageDestinationPath, oldExposeImageInfoList, newExposeImageInfoList);
                }
            }
            _restoreViewModel.ValueProgBar += 1;
        }

        /// <summary>
        /// Method to copy the files of the study.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="destinationPath"></param>
        /// <param name="oldExposeImageInfoList"></param>
        /// <param name="newExposeImageInfoList"></param>
        public void StudyFileCopy(System.IO.DirectoryInfo directory, string destinationPath, List<string> oldExposeImageInfoList, List<string> newExposeImageInfoList)
        {
            string destination;
            string[] tokens = null;
            string newName;
            foreach (System.IO.FileInfo childFileInfo in directory.GetFiles())
            {
                // The part before the first dot is looked up in oldExposeImageInfoList and
                // replaced by the new ID at the same index; the part after the last dot is kept.
                // E.g. with old ["11", "12"] and new ["51", "52"], 12.raw becomes 52.raw.
                tokens = childFileInfo.Name.Split('.');
                newName = tokens.First();
                int i = 0;
                foreach (string oldId in oldExposeImageInfoList)
                {
                    if (oldId.Equals(newName))
                    {
                        break;
                    }
                    i++;
                }
                // A file that is not one of the study's images has no new ID to take.
                if (i == oldExposeImageInfoList.Count)
                {
                    continue;
                }
                // The index found in the old list is used in the new one, so the new list must be
                // at least as long as the old.
                newName = newExposeImageInfoList[i];
                newName = newName + '.' + tokens.Last();
                // The destination keeps the source file's parent folder name below
                // destinationPath.
                destination = destinationPath + "\\" + childFileInfo.Directory.Name + "\\" + newName;
                FileInfo destFile = new FileInfo(destination);
                if (childFileInfo.Exists)
                {
                    if (destFile.Directory.Exists)
                    {
                        // CopyTo without overwrite throws IOException when the destination file
                        // exists; the exception propagates up to the worker.
                        childFileInfo.CopyTo(destination);
                    }
                    else
                    {
                        // The parent folder is created when missing, and the copy then proceeds
                        // the same way.
                        System.IO.Directory.CreateDirectory(destinationPath + "\\" + childFileInfo.Directory.Name);
                        childFileInfo.CopyTo(destination);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts only the file whose full path equals zipFile exactly, then stops looking; any
        /// exception ends the work without reaching the caller.
        /// </summary>
        private void ExtractSpecifiedFile(string sourcePath, string workFolder, string zipFile)
        {
            try
            {
                if (Directory.Exists(sourcePath))
                {
                    string[] listOfFiles = Directory.GetFiles(sourcePath);

                    foreach (string z in listOfFiles)
                    {
                        if (zipFile == z)
                        {
                            using (ZipFile zipObj = ZipFile.Read(z))
                            {
                                foreach (var e in zipObj)
                                {
                                    e.Extract(workFolder, ExtractExistingFileAction.OverwriteSilently);
                                    _restoreViewModel.ValueProgBar = _restoreViewModel.ValueProgBar + 1;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
