/*
 * Drives a WPF restore window in which the user picks a backup folder, chooses one of three
 * restore modes (settings, data or studies), optionally selects entries, and starts the restore. A
 * mode's radio button is enabled only when its matching zip archive sits at the top of that
 * folder. Every label, header and message text is read once in the constructor from a
 * LocalizeDictionary, and each text's font name, size and length limit are kept as strings beside
 * it. Many setters cascade: setting BrowsePath resets and re-derives the mode flags, and checking
 * a mode switches the visible list and asks the RestoreModel to fill it. List selections collect
 * in SelectedIndexList through DoMultipleChange, which the Execute command checks before it locks
 * the controls and calls StartRestore; EnableControls later undoes that lock.
 */
using Restore.Command;
using Restore.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace Restore.ViewModel
{
    /// <summary>
    /// Exposes every bindable value the restore window needs and forwards user actions to the
    /// RestoreModel passed to the constructor; it reads back from the model only the setting list,
    /// through the model's PropertyChanged event.
    /// </summary>
    public class RestoreViewModel : RestoreViewModelBase
    {
        #region Global declaration

        /// <summary>
        /// Folder chosen as the backup source; it starts empty, so all three mode radio buttons
        /// stay disabled until BrowsePath is set.
        /// </summary>
        private string _browsePath = string.Empty;
        private string defaultFolder = string.Empty;
        /// <summary>
        /// Rows shown in the setting list; ModelPropertyChanged can swap this for the model's own
        /// instance, after which both objects hold the same collection.
        /// </summary>
        private ObservableCollection<Setting> _settingListCollection = new ObservableCollection<Setting>();
        /// <summary>
        /// Rows shown in the study list when the study mode is checked; unchecking that mode clears
        /// it.
        /// </summary>
        private ObservableCollection<Study> _studyListCollection = new ObservableCollection<Study>();
        /// <summary>
        /// Model that does the actual work (folder dialog, list loading, selection, restore,
        /// closing); it is assigned in the constructor and every command handler calls into it.
        /// </summary>
        private RestoreModel _restoreModel;
        /// <summary>
        /// The three checked flags act as the mode selector; each setter reconfigures lists and
        /// buttons when it becomes true.
        /// </summary>
        private bool _isSettingChecked;
        private bool _isStudyChecked;
        private bool _isDataChecked;
        /// <summary>
        /// The three enabled flags gate the mode radio buttons and are derived from the zip files
        /// found in the browse folder.
        /// </summary>
        private bool _isSettingEnabled;
        private bool _isStudyEnabled;
        private bool _isDataEnabled;
        /// <summary>
        /// Commands are built lazily by their properties and cached here, so the binding always
        /// receives the same instance.
        /// </summary>
        private RelayCommand _executeCommand;
        private RelayCommand _browseCommand;
        private RelayCommand _closeCommand;
        private RelayCommand _selectAllCommand;
        private RelayCommand _deSelectAllCommand;
        private string _settingName;
        /// <summary>
        /// Declared as the non-generic IList so a multi-select control can bind to it; it starts as
        /// an empty List of Setting.
        /// </summary>
        private System.Collections.IList _selectedSetting = new List<Setting>();
        /// <summary>
        /// Left at the enum default, which in WPF is Visible, so the setting list is visible on
        /// launch while the study list below starts Collapsed.
        /// </summary>
        private Visibility _settingListVisibility;
        /// <summary>
        /// Starts Collapsed so only one of the two lists is shown before any mode is chosen.
        /// </summary>
        private Visibility _studyListVisibility = Visibility.Collapsed;
        private Visibility _studyRadioButtonVisibility;
        /// <summary>
        /// Also left at the enum default (Visible) unless the constructor hides it for the User
        /// role.
        /// </summary>
        private Visibility _selectAllButtonVisibility;
        private Visibility _deSelectAllButtonVisibility;
        private bool _isRestoreLocationEnabled;
        private bool _isBrowseButtonEnabled;
        private bool _isSettingListEnabled;
        private bool _isStudyListEnabled;
        private bool _isExecuteButtonEnabled;
        private bool _isCloseButtonEnabled;
        private bool _isSelectAllButtonEnabled;
        private bool _isDeSelectAllButtonEnabled;
        /// <summary>
        /// From here on, each localized item has a text field plus FontName, FontSize and, for most
        /// of them, MaxNumber fields; GetLocalizeValues fills them all from the dictionary, and
        /// numbers are stored as their ToString text.
        /// </summary>
        private string _setting = "";
        private string _data = "";
        private string _dataFontName = "";
        private string _dataFontSize = "";
        private string _dataMaxNumber = "";
        private string _restoreLocation = "";
        private string _settingFontName;
        private string _settingFontSize;
        private string _settingMaxNumber;
        private string _restoreLocationFontName;
        private string _restoreLocationFontSize;
        private string _restoreLocationMaxNumber;
        private string _browse = "";
        private string _browseFontName;
        private string _browseFontSize;
        private string _browseMaxNumber;
        private string _restoreListFontName;
        private string _restoreListFontSize;
        private string _restoreListMaxNumber;
        private string _restoreList = "";
        private string _settingNameHeaderFontName;
        private string _settingNameHeaderFontSize;
        private string _settingNameHeaderMaxNumber;
        private string _settingNameHeader = "";
        private string _patientIDHeader = "";
        private string _patientIDHeaderFontName = "";
        private string _patientIDHeaderFontSize = "";
        private string _studyInstanceIDHeader = "";
        private string _studyInstanceIDHeaderFontName = "";
        private string _studyInstanceIDHeaderFontSize = "";
        private string _patientNameHeader = "";
        private string _patientNameHeaderFontName = "";
        private string _patientNameHeaderFontSize = "";
        private string _studyDateHeader = "";
        private string _studyDateHeaderFontName = "";
        private string _studyDateHeaderFontSize = "";
        private string _studyTimeHeader = "";
        private string _studyTimeHeaderFontName = "";
        private string _studyTimeHeaderFontSize = "";
        private string _accessionNoHeader = "";
        private string _accessionNoHeaderFontName = "";
        private string _accessionNoHeaderFontSize = "";
        private string _imageCountHeader = "";
        private string _imageCountHeaderFontName = "";
        private string _imageCountHeaderFontSize = "";
        private string _studyFontName;
        private string _studyFontSize;
        private string _studyMaxNumber;
        private string _study = "";
        private string _executeFontName;
        private string _executeFontSize;
        private string _executeMaxNumber;
        private string _execute = "";
        private string _closeFontName;
        private string _closeFontSize;
        private string _closeMaxNumber;
        private string _close = "";
        private string _restoreMessageBoxTitleFontName;
        private string _restoreMessageBoxTitleFontSize;
        private string _restoreMessageBoxTitleMaxNumber;
        private string _restoreMessageBoxTitle = "";
        private string _restoreConfirmationMessageFontName;
        private string _restoreConfirmationMessageFontSize;
        private string _restoreConfirmationMessageMaxNumber;
        private string _restoreConfirmationMessage = "";
        private string _selectRecordMessageFontName;
        private string _selectRecordMessageFontSize;
        private string _selectRecordMessageMaxNumber;
        private string _selectRecordMessage = "";
        private string _studyAlreadyExistMessageFontName;
        private string _studyAlreadyExistMessageFontSize;
        private string _studyAlreadyExistMessageMaxNumber;
        private string _studyAlreadyExistMessage = "";
        private string _patientTblXmlNotFoundMessageFontName;
        private string _patientTblXmlNotFoundMessageFontSize;
        private string _patientTblXmlNotFoundMessageMaxNumber;
        private string _patientTblXmlNotFoundMessage = "";
        private string _restoreCompletedMessageFontName;
        private string _restoreCompletedMessageFontSize;
        private string _restoreCompletedMessageMaxNumber;
        private string _restoreCompletedMessage = "";
        private string _selectAll = "";
        private string _selectAllFontName = "";
        private string _selectAllFontSize = "";
        private string _selectAllMaxNumber = "";
        private string _deSelectAll = "";
        private string _deSelectAllFontName = "";
        private string _deSelectAllFontSize = "";
        private string _deSelectAllMaxNumber = "";
        /// <summary>
        /// Progress bar state: ValueProgBar is clamped into the range from _min to _max, which
        /// default to 0 and 100.
        /// </summary>
        private double _valueProgBar;
        private bool _IsInProgress;
        private double _max = 100;
        private double _min;
        #endregion

        #region public properties
        /// <summary>
        /// Source of every localized text; GetLocalizeValues walks its LocalizeList once, during
        /// construction.
        /// </summary>
        public LocalizeDictionary LocalizeDictionary { get; set; }
        /// <summary>
        /// Setting this property resets the whole mode selection, so any folder change forces the
        /// user to choose a mode again.
        /// </summary>
        public string BrowsePath
            {
                get { 
                    return _browsePath;
                }
                 set
                 {
                     _browsePath = value;
                     // Disabling comes first so that EnableRadioButtons, which only ever sets
                     // flags to true, starts from a clean state; without this, a mode found in the
                     // previous folder would stay enabled.
                     IsSettingEnabled = false;
                     IsDataEnabled = false;
                     IsStudyEnabled = false;
                     // Each checked setter runs even when the flag is already false, so the study
                     // and setting lists are cleared on every path change; the data flag only
                     // raises a notification.
                     IsStudyChecked = false;
                     IsDataChecked = false;
                     IsSettingChecked = false;
                     // Re-enables only those modes whose archive exists in the new folder; a
                     // folder that does not exist leaves all three disabled.
                     EnableRadioButtons(_browsePath);
                     OnPropertyChanged("BrowsePath");
                 }
             }
        public RelayCommand BrowseCommand
        {

            // Created on first read and reused afterwards; the command parameter is ignored, and
            // the click only asks the model to show its folder dialog.
            get { return _browseCommand ?? (_browseCommand = new RelayCommand(param => OnBrowseButtonClick())); }
        }
        public RelayCommand CloseCommand
        {

            // Same lazy pattern; closing is left entirely to the model.
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(param => OnCloseButtonClick())); }
        }
        public RelayCommand ExecuteCommand
        {

            // Same lazy pattern; the handler asks for confirmation and checks the selection before
            // the restore starts.
            get { return _executeCommand ?? (_executeCommand = new RelayCommand(param => OnExecuteButtonClick())); }
        }
        public RelayCommand SelectAllCommand
        {

            // Same lazy pattern; selecting all entries is done by the model, not by touching
            // SelectedIndexList here.
            get { return _selectAllCommand ?? (_selectAllCommand = new RelayCommand(param => onSelectAllButtonClick())); }
        }
        public RelayCommand DeSelectAllCommand
        {

            // Same lazy pattern; deselecting is also delegated to the model.
            get { return _deSelectAllCommand ?? (_deSelectAllCommand = new RelayCommand(param => onDeSelectAllButtonClick())); }
        }
        /// <summary>
        /// Turning the study mode on shows the study list and the selection buttons and loads
        /// studies for the current BrowsePath; turning it off only empties the study list.
        /// </summary>
        public bool IsStudyChecked
        {
            get
            {
                return _isStudyChecked;
            }
            set
            {
                _isStudyChecked = value;
                if (_isStudyChecked)
                {
                    // Hides the setting list first, so the two lists are never shown together.
                    SettingListVisibility = Visibility.Collapsed;
                    StudyListVisibility = Visibility.Visible;
                    // This makes the Select All button visible even when the constructor hid it
                    // for the User role.
                    SelectAllButtonVisibility = Visibility.Visible;
                    IsExecuteButtonEnabled = true;
                    IsSelectAllButtonEnabled = true;
                    IsDeSelectAllButtonEnabled = true;
                    // The model is given the folder path. The emptiness test below reads this view
                    // model's own StudyListCollection, and when that is still empty the model is
                    // asked one more time.
                    _restoreModel.GetStudyList(BrowsePath);
                    if (StudyListCollection.Count == 0)
                    {
                        _restoreModel.GetStudyList(BrowsePath);
                    }
                }
                else
                {
                    // Emptying rather than replacing the collection keeps the same instance bound
                    // to the view.
                    StudyListCollection.Clear();
                }
                OnPropertyChanged("IsStudyChecked");
            }
        }
        /// <summary>
        /// Turning the setting mode on shows the setting list, disables the study selection buttons
        /// and asks the model to build the list for the current role from the "SettingFiles"
        /// source.
        /// </summary>
        public bool IsSettingChecked
        {
            get
            {
                return _isSettingChecked;
            }
            set
            {
                _isSettingChecked = value;
                if (_isSettingChecked)
                {
                    SettingListVisibility = Visibility.Visible;
                    StudyListVisibility = Visibility.Collapsed;
                    IsExecuteButtonEnabled = true;
                    // Select All and Deselect All apply only to studies, so they are disabled
                    // here, though their visibility is left as it was.
                    IsSelectAllButtonEnabled = false;
                    IsDeSelectAllButtonEnabled = false;
                    // The rows come back through ModelPropertyChanged when the model raises a
                    // change for SettingListCollection; after that the collection is shared, so
                    // the Clear in the else branch also empties the model's instance.
                    _restoreModel.InitializeSettingList(_restoreModel.Role, "SettingFiles");
                }
                else
                {
                    SettingListCollection.Clear();
                }
                OnPropertyChanged("IsSettingChecked");
            }
        }
        /// <summary>
        /// Turning the data mode on reuses the setting list area but empties it, so the visible
        /// list is blank; no selection is needed for this mode when Execute runs.
        /// </summary>
        public bool IsDataChecked
        {
            get
            {
                return _isDataChecked;
            }
            set
            {
                _isDataChecked = value;
                // Unlike the other two modes, turning data off changes nothing but the flag and
                // its notification.
                if (_isDataChecked)
                {
                    SettingListVisibility = Visibility.Visible;
                    StudyListVisibility = Visibility.Collapsed;
                    IsExecuteButtonEnabled = true;
                    IsSelectAllButtonEnabled = false;
                    IsDeSelectAllButtonEnabled = false;
                    // Clears whatever collection is currently bound, which after a model update is
                    // the model's own instance.
                    SettingListCollection.Clear();
                }

                OnPropertyChanged("IsDataChecked");
            }
        }
        /// <summary>
        /// The next enabled flags are plain notifying properties; the launch, disable and enable
        /// helpers below set them as groups.
        /// </summary>
        public bool IsSettingEnabled
        {
            get { return _isSettingEnabled; }
            set { _isSettingEnabled = value; OnPropertyChanged("IsSettingEnabled"); }
        }
        public bool IsDataEnabled
        {
            get { return _isDataEnabled; }
            set { _isDataEnabled = value; OnPropertyChanged("IsDataEnabled"); }
        }
        public bool IsStudyEnabled
        {
            get { return _isStudyEnabled; }
            set { _isStudyEnabled = value; OnPropertyChanged("IsStudyEnabled"); }
        }
        public bool IsRestoreLocationEnabled
        {
            get { return _isRestoreLocationEnabled; }
            set { _isRestoreLocationEnabled = value; OnPropertyChanged("IsRestoreLocationEnabled"); }
        }
        public bool IsBrowseButtonEnabled
        {
            get { return _isBrowseButtonEnabled; }
            set { _isBrowseButtonEnabled = value; OnPropertyChanged("IsBrowseButtonEnabled"); }
        }
        public bool IsSettingListEnabled
        {
            get { return _isSettingListEnabled; }
            set { _isSettingListEnabled = value; OnPropertyChanged("IsSettingListEnabled"); }
        }
        public bool IsStudyListEnabled
        {
            get { return _isStudyListEnabled; }
            set { _isStudyListEnabled = value; OnPropertyChanged("IsStudyListEnabled"); }
        }
        public bool IsExecuteButtonEnabled
        {
            get { return _isExecuteButtonEnabled; }
            set { _isExecuteButtonEnabled = value; OnPropertyChanged("IsExecuteButtonEnabled"); }
        }
        public bool IsCloseButtonEnabled
        {
            get { return _isCloseButtonEnabled; }
            set { _isCloseButtonEnabled = value; OnPropertyChanged("IsCloseButtonEnabled"); }
        }
        public bool IsSelectAllButtonEnabled
        {
            get { return _isSelectAllButtonEnabled; }
            set { _isSelectAllButtonEnabled = value; OnPropertyChanged("IsSelectAllButtonEnabled"); }
        }
        public bool IsDeSelectAllButtonEnabled
        {
            get { return _isDeSelectAllButtonEnabled; }
            set { _isDeSelectAllButtonEnabled = value; OnPropertyChanged("IsDeSelectAllButtonEnabled"); }
        }
        /// <summary>
        /// Replacing the collection raises a notification so the bound list picks up the new
        /// instance; clearing it in place relies on ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<Setting> SettingListCollection
        {
            get { return _settingListCollection; }
            set
            {
                _settingListCollection = value;
                OnPropertyChanged("SettingListCollection");
            }
        }
        public ObservableCollection<Study> StudyListCollection
        {
            get { return _studyListCollection; }
            set
            {
                _studyListCollection = value;
                OnPropertyChanged("StudyListCollection");
            }
        }
        /// <summary>
        /// Setting this raises no change notification, so a binding will not refresh when it is
        /// assigned from code.
        /// </summary>
        public string SettingName
        {
            get { return _settingName; }
            set
            {
                _settingName = value;
            }
        }
        public Visibility SettingListVisibility
        {
            get { return _settingListVisibility; }
            set { _settingListVisibility = value; OnPropertyChanged("SettingListVisibility"); }
        }
        public Visibility StudyListVisibility
        {
            get { return _studyListVisibility; }
            set { _studyListVisibility = value; OnPropertyChanged("StudyListVisibility"); }
        }
        public Visibility StudyRadioButtonVisibility
        {
            get { return _studyRadioButtonVisibility; }
            set { _studyRadioButtonVisibility = value; OnPropertyChanged("StudyRadioButtonVisibility"); }
        }
        public Visibility SelectAllButtonVisibility
        {
            get { return _selectAllButtonVisibility; }
            set { _selectAllButtonVisibility = value; OnPropertyChanged("SelectAllButtonVisibility"); }
        }
        public Visibility DeSelectAllButtonVisibility
        {
            get { return _deSelectAllButtonVisibility; }
            set { _deSelectAllButtonVisibility = value; OnPropertyChanged("DeSelectAllButtonVisibility"); }
        }
        /// <summary>
        /// Receives the list's selection-changed events and routes the added and removed items to
        /// DoMultipleChange, as wired in the constructor.
        /// </summary>
        public SelectionChangedCommand<object> SettingListChanged { get; set; }
        public Study SelectedSettingValue { get; set; }
        /// <summary>
        /// Holds the items currently selected in the visible list. It grows and shrinks only
        /// through DoMultipleChange, and OnExecuteButtonClick reads its count.
        /// </summary>
        public List<object> SelectedIndexList { get; set; }
        public System.Collections.IList SelectedSetting
        {
            get
            {
                return _selectedSetting;
            }
            set
            {
                _selectedSetting = value;
                OnPropertyChanged("SelectedSetting");
            }
        }
        /// <summary>
        /// The localized text properties follow one pattern: each setter stores the value and
        /// raises a notification under the property's own name, which for Execute, Close, SelectAll
        /// and DeSelectAll uses the same lowercase spelling as the property (for example
        /// "ExecuteFontname").
        /// </summary>
        public string Setting { get { return _setting; } set { _setting = value; OnPropertyChanged("Setting"); } }
        public string SettingFontName { get { return _settingFontName; } set { _settingFontName = value; OnPropertyChanged("SettingFontName"); } }
        public string SettingFontSize { get { return _settingFontSize; } set { _settingFontSize = value; OnPropertyChanged("SettingFontSize"); } }
        public string SettingMaxNumber { get { return _settingMaxNumber; } set { _settingMaxNumber = value; OnPropertyChanged("SettingMaxNumber"); } }
        public string Data { get { return _data; } set { _data = value; OnPropertyChanged("Data"); } }
        public string DataFontName { get { return _dataFontName; } set { _dataFontName = value; OnPropertyChanged("DataFontName"); } }
        public string DataFontSize { get { return _dataFontSize; } set { _dataFontSize = value; OnPropertyChanged("DataFontSize"); } }
        public string DataMaxNumber { get { return _dataMaxNumber; } set { _dataMaxNumber = value; OnPropertyChanged("DataMaxNumber"); } }
        public string RestoreLocation { get { return _restoreLocation; } set { _restoreLocation = value; OnPropertyChanged("RestoreLocation"); } }
        public string RestoreLocationFontName { get { return _restoreLocationFontName; } set { _restoreLocationFontName = value; OnPropertyChanged("RestoreLocationFontName"); } }
        public string RestoreLocationFontSize { get { return _restoreLocationFontSize; } set { _restoreLocationFontSize = value; OnPropertyChanged("RestoreLocationFontSize"); } }
        public string RestoreLocationMaxNumber { get { return _restoreLocationMaxNumber; } set { _restoreLocationMaxNumber = value; OnPropertyChanged("RestoreLocationMaxNumber"); } }
        public string Browse { get { return _browse; } set { _browse = value; OnPropertyChanged("Browse"); } }
        public string BrowseFontName { get { return _browseFontName; } set { _browseFontName = value; OnPropertyChanged("BrowseFontName"); } }
        public string BrowseFontSize { get { return _browseFontSize; } set { _browseFontSize = value; OnPropertyChanged("BrowseFontSize"); } }
        public string BrowseMaxNumber { get { return _browseMaxNumber; } set { _browseMaxNumber = value; OnPropertyChanged("BrowseMaxNumber"); } }
        /// <summary>
        /// The RestoreListTitle properties use the _restoreList fields, which the
        /// "RestoreListTitle" dictionary key fills.
        /// </summary>
        public string RestoreListTitle { get { return _restoreList; } set { _restoreList = value; OnPropertyChanged("RestoreListTitle"); } }
        public string RestoreListTitleFontName { get { return _restoreListFontName; } set { _restoreListFontName = value; OnPropertyChanged("RestoreListTitleFontName"); } }
        public string RestoreListTitleFontSize { get { return _restoreListFontSize; } set { _restoreListFontSize = value; OnPropertyChanged("RestoreListTitleFontSize"); } }
        public string RestoreListTitleMaxNumber { get { return _restoreListMaxNumber; } set { _restoreListMaxNumber = value; OnPropertyChanged("RestoreListTitleMaxNumber"); } }
        public string Study { get { return _study; } set { _study = value; OnPropertyChanged("Study"); } }
        public string StudyFontName { get { return _studyFontName; } set { _studyFontName = value; OnPropertyChanged("StudyFontName"); } }
        public string StudyFontSize { get { return _studyFontSize; } set { _studyFontSize = value; OnPropertyChanged("StudyFontSize"); } }
        public string StudyMaxNumber { get { return _studyMaxNumber; } set { _studyMaxNumber = value; OnPropertyChanged("StudyMaxNumber"); } }
        public string SettingNameHeader { get { return _settingNameHeader; } set { _settingNameHeader = value; OnPropertyChanged("SettingNameHeader"); } }
        public string SettingNameHeaderFontName { get { return _settingNameHeaderFontName; } set { _settingNameHeaderFontName = value; OnPropertyChanged("SettingNameHeaderFontName"); } }
        public string SettingNameHeaderFontSize { get { return _settingNameHeaderFontSize; } set { _settingNameHeaderFontSize = value; OnPropertyChanged("SettingNameHeaderFontSize"); } }
        public string SettingNameHeaderMaxNumber { get { return _settingNameHeaderMaxNumber; } set { _settingNameHeaderMaxNumber = value; OnPropertyChanged("SettingNameHeaderMaxNumber"); } }
        /// <summary>
        /// The column header properties expose only their text; their font fields are filled by
        /// GetLocalizeValues but have no public property here.
        /// </summary>
        public string StudyInstanceIDHeader { get { return _studyInstanceIDHeader; } set { _studyInstanceIDHeader = value; OnPropertyChanged("StudyInstanceIDHeader"); } }
        public string PatientIDHeader { get { return _patientIDHeader; } set { _patientIDHeader = value; OnPropertyChanged("PatientIDHeader"); } }
        public string PatientNameHeader { get { return _patientNameHeader; } set { _patientNameHeader = value; OnPropertyChanged("PatientNameHeader"); } }
        public string StudyDateHeader { get { return _studyDateHeader; } set { _studyDateHeader = value; OnPropertyChanged("StudyDateHeader"); } }
        public string StudyTimeHeader { get { return _studyTimeHeader; } set { _studyTimeHeader = value; OnPropertyChanged("StudyTimeHeader"); } }
        public string AccessionNoHeader { get { return _accessionNoHeader; } set { _accessionNoHeader = value; OnPropertyChanged("AccessionNoHeader"); } }
        public string ImageCountHeader { get { return _imageCountHeader; } set { _imageCountHeader = value; OnPropertyChanged("ImageCountHeader"); } }
        public string Execute { get { return _execute; } set { _execute = value; OnPropertyChanged("Execute"); } }
        public string ExecuteFontname { get { return _executeFontName; } set { _executeFontName = value; OnPropertyChanged("ExecuteFontname"); } }
        public string ExecuteFontsize { get { return _executeFontSize; } set { _executeFontSize = value; OnPropertyChanged("ExecuteFontsize"); } }
        public string ExecuteMaxnumber { get { return _executeMaxNumber; } set { _executeMaxNumber = value; OnPropertyChanged("ExecuteMaxnumber"); } }
        public string Close { get { return _close; } set { _close = value; OnPropertyChanged("Close"); } }
        public string CloseFontname { get { return _closeFontName; } set { _closeFontName = value; OnPropertyChanged("CloseFontname"); } }
        public string CloseFontsize { get { return _closeFontSize; } set { _closeFontSize = value; OnPropertyChanged("CloseFontsize"); } }
        public string CloseMaxnumber { get { return _closeMaxNumber; } set { _closeMaxNumber = value; OnPropertyChanged("CloseMaxnumber"); } }
        public string SelectAll { get { return _selectAll; } set { _selectAll = value; OnPropertyChanged("SelectAll"); } }
        public string SelectAllFontName { get { return _selectAllFontName; } set { _selectAllFontName = value; OnPropertyChanged("SelectAllFontName"); } }
        public string SelectAllFontsize { get { return _selectAllFontSize; } set { _selectAllFontSize = value; OnPropertyChanged("SelectAllFontsize"); } }
        public string SelectAllMaxNumber { get { return _selectAllMaxNumber; } set { _selectAllMaxNumber = value; OnPropertyChanged("SelectAllMaxNumber"); } }
        public string DeSelectAll { get { return _deSelectAll; } set { _deSelectAll = value; OnPropertyChanged("DeSelectAll"); } }
        public string DeSelectAllFontName { get { return _deSelectAllFontName; } set { _deSelectAllFontName = value; OnPropertyChanged("DeSelectAllFontName"); } }
        public string DeSelectAllFontsize { get { return _deSelectAllFontSize; } set { _deSelectAllFontSize = value; OnPropertyChanged("DeSelectAllFontsize"); } }
        public string DeSelectAllMaxNumber { get { return _deSelectAllMaxNumber; } set { _deSelectAllMaxNumber = value; OnPropertyChanged("DeSelectAllMaxNumber"); } }
        /// <summary>
        /// The message texts are read by OnExecuteButtonClick for its message boxes; they have no
        /// font properties here.
        /// </summary>
        public string RestoreMessageBoxTitle { get { return _restoreMessageBoxTitle; } set { _restoreMessageBoxTitle = value; OnPropertyChanged("RestoreMessageBoxTitle"); } }
        public string RestoreConfirmationMessage { get { return _restoreConfirmationMessage; } set { _restoreConfirmationMessage = value; OnPropertyChanged("RestoreConfirmationMessage"); } }
        public string SelectRecordMessage { get { return _selectRecordMessage; } set { _selectRecordMessage = value; OnPropertyChanged("SelectRecordMessage"); } }
        public string PatientTblXmlNotFoundMessage { get { return _patientTblXmlNotFoundMessage; } set { _patientTblXmlNotFoundMessage = value; OnPropertyChanged("PatientTblXmlNotFoundMessage"); } }
        public string RestoreCompletedMessage { get { return _restoreCompletedMessage; } set { _restoreCompletedMessage = value; OnPropertyChanged("RestoreCompletedMessage"); } }
        public string StudyAlreadyExistMessage { get { return _studyAlreadyExistMessage; } set { _studyAlreadyExistMessage = value; OnPropertyChanged("StudyAlreadyExistMessage"); } }

        /// <summary>
        /// IsNotInProgress is computed and has no setter, so this setter raises its notification as
        /// well, keeping both bindings consistent.
        /// </summary>
        public bool IsInProgress { get { return _IsInProgress; } set { _IsInProgress = value; OnPropertyChanged("IsInProgress"); OnPropertyChanged("IsNotInProgress"); } }
        public bool IsNotInProgress { get { return ((!(_IsInProgress))); } }

        /// <summary>
        /// Changing Max or Min does not re-clamp the current ValueProgBar; the new bounds take
        /// effect on the next value that is set.
        /// </summary>
        public double Max
        {
            get { return _max; }
            set
            {

                _max = value;
                OnPropertyChanged("Max");
            }
        }
        public double Min
        {
            get { return _min; }
            set
            {

                _min = value;
                OnPropertyChanged("Min");
            }
        }
        /// <summary>
        /// Clamps into the range from Min to Max. With the defaults of 0 and 100, setting 150
        /// stores 100, setting -5 stores 0, and 42 is stored as given.
        /// </summary>
        public double ValueProgBar
        {
            get { return _valueProgBar; }
            set
            {
                if (value <= _max)
                {
                    if (value >= _min)
                    {
                        _valueProgBar = value;
                    }
                    else
                        _valueProgBar = _min;
                }
                else
                    _valueProgBar = _max;

                OnPropertyChanged("ValueProgBar");

            }
        }

        #endregion

        #region constructor
        /// <summary>
        /// Construction order matters. The control flags are set first because those setters touch
        /// nothing but notifications. The model and dictionary come next, because GetLocalizeValues
        /// reads the dictionary. Then the selection command and the model subscription are wired.
        /// </summary>
        public RestoreViewModel(RestoreModel restoreModel, LocalizeDictionary localizeDictionary)
        {
            // Establishes the launch state: mode radio buttons off, browsing and closing on,
            // Execute off until a mode is checked.
            this.EnableControlsDuringLaunch();
            _restoreModel = restoreModel;
            LocalizeDictionary = localizeDictionary;
            // Writes to the backing fields directly, so no notifications are raised; this is fine
            // only because it runs before the view binds to this object.
            this.GetLocalizeValues();
            SelectedIndexList = new List<object>();
            SettingListChanged = new SelectionChangedCommand<Object>(DoMultipleChange);
            // Only changes to the model's SettingListCollection are acted on by the handler; other
            // property names are ignored.
            _restoreModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ModelPropertyChanged);
            // The role check is an exact, case-sensitive string comparison; for "User" the study
            // mode and both selection buttons are hidden, though they still take up layout space
            // because Hidden is used rather than Collapsed.
            if (_restoreModel.Role == "User")
            {
                StudyRadioButtonVisibility = Visibility.Hidden;
                SelectAllButtonVisibility = Visibility.Hidden;
                DeSelectAllButtonVisibility = Visibility.Hidden;
            }
        }

        #endregion  
        #region private methods
        /// <summary>
        /// method on restore
        /// </summary>
        private void OnExecuteButtonClick()
        {
            // The confirmation comes before the selection check, so the user confirms first and
            // may then be told to select a record.
            MessageBoxResult result = MessageBox.Show(RestoreConfirmationMessage, RestoreMessageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                // Only the setting and study modes need selected rows; the data mode goes straight
                // to the restore with SelectedIndexList ignored.
                if (IsSettingChecked || IsStudyChecked)
                {
                    // An empty selection shows the localized prompt and returns before anything is
                    // disabled, so the window stays usable.
                    if (SelectedIndexList.Count == 0)
                    {
                        MessageBox.Show(SelectRecordMessage, RestoreMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // Controls are locked before the model is told to start, so no second restore or
                // folder change can be triggered from the view while it runs.
                DisableControls();
                _restoreModel.StartRestore();
            }
        }

        /// <summary>
        /// method on close
        /// </summary>
        private void OnCloseButtonClick()
        {
            _restoreModel.CloseRestoreTool();
        }

        /// <summary>
        /// method on deselect all button click
        /// </summary>
        private void onDeSelectAllButtonClick()
        {
            _restoreModel.DeSelectAll();
        }
        /// <summary>
        /// All localize values are set here
        /// </summary>
        public void GetLocalizeValues()
        {
            // Walks the entries in order and matches each Key exactly. Unknown keys are skipped,
            // and if a key appears twice the later entry overwrites the earlier one.
            for (int i = 0; i < LocalizeDictionary.LocalizeList.Count; i++)
            {
                switch (LocalizeDictionary.LocalizeList[i].Key)
                {
                    case "Setting":
                        _setting = LocalizeDictionary.LocalizeList[i].Value;
                        _settingFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _settingFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _settingMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "Data":
                        _data = LocalizeDictionary.LocalizeList[i].Value;
                        _dataFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _dataFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _dataMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "RestoreLocation":
                        _restoreLocation = LocalizeDictionary.LocalizeList[i].Value;
                        _restoreLocationFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _restoreLocationFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _restoreLocationMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "Browse":
                        _browse = LocalizeDictionary.LocalizeList[i].Value;
                        _browseFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _browseFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _browseMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "Study":
                        _study = LocalizeDictionary.LocalizeList[i].Value;
                        _studyFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _studyFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _studyMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "RestoreListTitle":
                        _restoreList = LocalizeDictionary.LocalizeList[i].Value;
                        _restoreListFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _restoreListFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _restoreListMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "SettingNameHeader":
                        _settingNameHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _settingNameHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _settingNameHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _settingNameHeaderMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    // The header keys from here to ImageCountHeader carry text, font name and font
                    // size only; their MaxNumber is not read.
                    case "StudyInstanceIDHeader":
                        _studyInstanceIDHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _studyInstanceIDHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _studyInstanceIDHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "PatientNameHeader":
                        _patientNameHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _patientNameHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _patientNameHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "PatientIDHeader":
                        _patientIDHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _patientIDHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _patientIDHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "StudyDateHeader":
                        _studyDateHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _studyDateHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _studyDateHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "StudyTimeHeader":
                        _studyTimeHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _studyTimeHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _studyTimeHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "AccessionNoHeader":
                        _accessionNoHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _accessionNoHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _accessionNoHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "ImageCountHeader":
                        _imageCountHeader = LocalizeDictionary.LocalizeList[i].Value;
                        _imageCountHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _imageCountHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;
                    case "Execute":
                        _execute = LocalizeDictionary.LocalizeList[i].Value;
                        _executeFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _executeFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _executeMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "Close":
                        _close = LocalizeDictionary.LocalizeList[i].Value;
                        _closeFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _closeFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _closeMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "RestoreMessageBoxTitle":
                        _restoreMessageBoxTitle = LocalizeDictionary.LocalizeList[i].Value;
                        _restoreMessageBoxTitleFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _restoreMessageBoxTitleFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _restoreMessageBoxTitleMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "RestoreConfirmationMessage":
                        _restoreConfirmationMessage = LocalizeDictionary.LocalizeList[i].Value;
                        _restoreConfirmationMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _restoreConfirmationMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _restoreConfirmationMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "SelectRecordMessage":
                        _selectRecordMessage = LocalizeDictionary.LocalizeList[i].Value;
                        _selectRecordMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _selectRecordMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _selectRecordMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    // The dictionary key here is "PatientTblXMLNotFound", and it fills the
                    // PatientTblXmlNotFoundMessage fields.
                    case "PatientTblXMLNotFound":
                        _patientTblXmlNotFoundMessage = LocalizeDictionary.LocalizeList[i].Value;
                        _patientTblXmlNotFoundMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _patientTblXmlNotFoundMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _patientTblXmlNotFoundMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "RestoreCompletedMessage":
                        _restoreCompletedMessage = LocalizeDictionary.LocalizeList[i].Value;
                        _restoreCompletedMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _restoreCompletedMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _restoreCompletedMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "StudyAlreadyExistMessage":
                        _studyAlreadyExistMessage = LocalizeDictionary.LocalizeList[i].Value;
                        _studyAlreadyExistMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _studyAlreadyExistMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _studyAlreadyExistMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    case "SelectAll":
                        _selectAll = LocalizeDictionary.LocalizeList[i].Value;
                        _selectAllFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _selectAllFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _selectAllMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                    // The "ReleaseAll" key fills the DeSelectAll text and font fields.
                    case "ReleaseAll":
                        _deSelectAll = LocalizeDictionary.LocalizeList[i].Value;
                        _deSelectAllFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        _deSelectAllFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        _deSelectAllMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;


                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// method to enable radio buttons
        /// </summary>
        /// <param name="destPath"></param>
        private void EnableRadioButtons(string destPath)
        {
            // Only files directly in the chosen folder are examined, and each name must match
            // exactly; for example, a folder holding SettingFiles.zip and StudyInfo.zip enables
            // the setting and study modes and leaves the data flag as it was.
            DirectoryInfo backupDirectory = new DirectoryInfo(destPath);
            if (backupDirectory.Exists)
            {
                FileInfo[] zipFiles = backupDirectory.GetFiles("*.zip", SearchOption.TopDirectoryOnly);
                foreach (FileInfo fi in zipFiles)

                {
                    // This only ever sets flags to true, so callers reset them first: BrowsePath
                    // does so itself, and EnableControls relies on DisableControls having cleared
                    // them.
                    switch (fi.Name)
                    {
                        case "SettingFiles.zip":
                            IsSettingEnabled = true;
                            break;
                        case "DataFiles.zip":
                            IsDataEnabled = true;
                            break;
                        case "StudyInfo.zip":
                            IsStudyEnabled = true;
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        ///method to open folder dialog for browse event
        /// </summary>
        private void OnBrowseButtonClick()
        {
            // The chosen folder does not come back through this method; BrowsePath must be set for
            // the radio buttons to update.
            _restoreModel.ShowFolderDialog();
        }

        /// <summary>
        /// method on Select All button click
        /// </summary>
        private void onSelectAllButtonClick()
        {
            _restoreModel.SelectAll();
        }
      
        /// <summary>
        /// method to update viewmodel when model changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Takes over the model's collection instance rather than copying its items, so later
            // changes to that instance show in the view without another event.
            if (e.PropertyName == "SettingListCollection")
            {
                SettingListCollection = _restoreModel.SettingListCollection;
            }
        }
      
        /// <summary>
        /// method to select multiple item in list
        /// </summary>
        /// <param name="addedItems"></param>
        /// <param name="removedItems"></param>
        private void DoMultipleChange(List<object> addedItems, List<object> removedItems)
        {
            // Additions are applied before removals. For example, if the event reports added A and
            // B and removed A, the list gains B, and one earlier copy of A (if there was one) is
            // removed. List.Remove drops only the first matching entry and does nothing when the
            // item is absent.
            int counter = 0;
            if (addedItems.Count > 0)
            {
                counter = addedItems.Count;
                for (int i = 0; i < counter; i++)
                {
                    SelectedIndexList.Add(addedItems[i]);
                }
            }
            if (removedItems.Count > 0)
            {
                counter = removedItems.Count;
                for (int j = 0; j < counter; j++)
                {
                    SelectedIndexList.Remove(removedItems[j]);
                }
            }
        }
       
        /// <summary>
        /// method to disable controls on execution
        /// </summary>
        private void DisableControls()
        {
            // Locks the folder inputs and all three mode radio buttons for the duration of the
            // restore.
            IsRestoreLocationEnabled = false;
            IsBrowseButtonEnabled = false;
            IsSettingEnabled = false;
            IsStudyEnabled = false;
            IsDataEnabled = false;
            // Only the list that is currently visible is disabled, and the selection buttons are
            // locked only in study mode; EnableControls mirrors these same checks so the states
            // stay paired.
            if (SettingListVisibility == Visibility.Visible)
            {
                IsSettingListEnabled = false;
            }
            if (StudyListVisibility == Visibility.Visible)
            {
                IsStudyListEnabled = false;
                IsSelectAllButtonEnabled = false;
                IsDeSelectAllButtonEnabled = false;
            }
            // Execute and Close are disabled last, so the window cannot be closed or the restore
            // restarted mid-run.
            IsExecuteButtonEnabled = false;
            IsCloseButtonEnabled = false;

        }
       
        /// <summary>
        /// method to enable controls on execution complete
        /// </summary>
        internal void EnableControls()
        {
            // Re-derives the mode radio buttons from the current folder instead of restoring
            // earlier values, so an archive that disappeared during the restore leaves its mode
            // disabled; it is internal so other code in the assembly can call it after a restore.
            EnableRadioButtons(this._browsePath);
            // Re-enables only the list that is visible, matching what DisableControls locked.
            if (SettingListVisibility == Visibility.Visible)
            {
                IsSettingListEnabled = true;
            }
            if (StudyListVisibility == Visibility.Visible)
            {
                IsStudyListEnabled = true;
                IsSelectAllButtonEnabled = true;
                IsDeSelectAllButtonEnabled = true;
            }
            IsRestoreLocationEnabled = true;
            IsBrowseButtonEnabled = true;
            IsExecuteButtonEnabled = true;
            IsCloseButtonEnabled = true;
        }
      
        /// <summary>
        /// method to enable controls during launch
        /// </summary>
        private void EnableControlsDuringLaunch()
        {
            // The mode radio buttons start disabled because no folder has been chosen; both lists
            // start enabled so they are usable once shown.
            IsSettingEnabled = false;
            IsDataEnabled = false;
            IsStudyEnabled = false;
            IsStudyListEnabled = true;
            IsSettingListEnabled = true;
            // Execute stays off until one of the mode setters turns it on.
            IsExecuteButtonEnabled = false;
            IsRestoreLocationEnabled = true;
            IsBrowseButtonEnabled = true;
            IsCloseButtonEnabled = true;
            // Select All and Deselect All stay disabled until the study mode is checked.
            IsSelectAllButtonEnabled = false;
            IsDeSelectAllButtonEnabled = false;
        }
        #endregion
    }
}
