/*
 * Drives a backup window by turning checkbox, date and selection changes into calls on a shared
 * BackupItemModel and keeping a running output size in megabytes. Checking a category raises the
 * matching flag on the model's SetType, has the model read that category's files, adds the byte
 * count it reports to the total, then clears the flag; unchecking subtracts the same count and
 * empties that category's list. The constructor loads localized text, font and limit strings, sets
 * which controls are enabled and visible for the model's role, and listens to the model so the
 * study list and progress bar values are copied here. Execute checks the selections and
 * destination, asks for confirmation, disables every control and hands off to the model's
 * Initialize.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using BackupTool.Model;
using BackupTool.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BackupTool.ViewModel
{
    /// <summary>
    /// Holds little check state of its own: the checkbox getters read flags stored on the wrapped
    /// model, so the model is the single place those flags live, and every setter writes there
    /// first and then reacts.
    /// </summary>
    public class BackupDomainExtenderViewModel : BackupViewModelBase
    {   

        /// <summary>
        /// Command fields like this one start null and are created on the first read of their
        /// public property, then reused for every later read.
        /// </summary>
        private RelayCommand _executeCommand;

        private RelayCommand _browseCommand;

        private RelayCommand _closeCommand;

        private RelayCommand _selectAllCommand;

        private RelayCommand _deSelectAllCommand;

        /// <summary>
        /// Set once in the constructor and never replaced; nearly every property and handler
        /// dereferences it, so nothing here works before the constructor has run.
        /// </summary>
        private BackupItemModel _backupModel;

        /// <summary>
        /// Created in the constructor with this view model as owner; its Date is checked for null
        /// before any date-filtered reading, and its IsEnabled is switched together with the
        /// duration checkbox.
        /// </summary>
        private DatePickerViewModel _startDate;

        /// <summary>
        /// Paired with _startDate: a filtered refresh runs only when both Date values are non-null.
        /// </summary>
        private DatePickerViewModel _endDate;

        /// <summary>
        /// Starts empty and is filled from the folder dialog; OnExecuteButtonClick refuses to start
        /// while it is null or empty.
        /// </summary>
        private string _destinationPath = string.Empty;

        /// <summary>
        /// Running total in megabytes, kept as the sum of the byte counts added minus those
        /// removed, each divided by 1,048,576.
        /// </summary>
        private double _outputSize;

        /// <summary>
        /// Display form of _outputSize, rebuilt after every add or reduce as the total rounded to
        /// four decimals plus the unit suffix.
        /// </summary>
        private string _outputSizeinMB;

        /// <summary>
        /// Appended straight after the number, so the leading space is what separates value and
        /// unit, as in "2.5 MB".
        /// </summary>
        private string _outputSizeUnit = " MB";

        /// <summary>
        /// Replaced as a whole, not edited item by item, whenever the model reports a
        /// StudyListCollection change.
        /// </summary>
        private ObservableCollection<Study> _studylist = new ObservableCollection<Study>();

        #region Backup Phrases

        /// <summary>
        /// Each phrase group holds a display text, a font name, a font size and a max number, all
        /// as strings; GetLocalizeValues writes them straight into these fields, so they keep their
        /// empty defaults when the dictionary has no matching key.
        /// </summary>
        private string _setting = "";

        private string _settingFontName = "";

        private string _settingFontSize = "";

        private string _settingMaxNumber = "";


        /// <summary>
        /// Filled from the "BackupImage" dictionary entry; the label for the study checkbox group.
        /// </summary>
        private string _backupImage = "";

        private string _backupImageFontName = "";

        private string _backupImageFontSize = "";

        private string _backupImageMaxNumber = "";


        /// <summary>
        /// Filled from the "BackupData" dictionary entry.
        /// </summary>
        private string _backupData = "";

        private string _backupDataFontName = "";

        private string _backupDataFontSize = "";

        private string _backupDataMaxNumber = "";


        /// <summary>
        /// Filled from the "BackupLog" dictionary entry.
        /// </summary>
        private string _backupLog = "";

        private string _backupLogFontName = "";

        private string _backupLogFontSize = "";

        private string _backupLogMaxNumber = "";


        /// <summary>
        /// Filled from the "SaveLocation" dictionary entry.
        /// </summary>
        private string _saveLocation = "";

        private string _saveLocationFontName = "";

        private string _saveLocationFontSize = "";

        private string _saveLocationMaxNumber = "";


        /// <summary>
        /// Filled from the "Browse" dictionary entry.
        /// </summary>
        private string _browse = "";

        private string _browseFontName = "";

        private string _browseFontSize = "";

        private string _browseMaxNumber = "";


        /// <summary>
        /// Filled from the "SpecifyDuration" dictionary entry.
        /// </summary>
        private string _specifyDuration = "";

        private string _specifyDurationFontName = "";

        private string _specifyDurationFontSize = "";

        private string _specifyDurationMaxNumber = "";


        /// <summary>
        /// Filled from the "DeletePersonalInformation" dictionary entry and exposed under that
        /// longer name rather than under the field name.
        /// </summary>
        private string _deleteInfo = "";

        private string _deleteInfoFontName = "";

        private string _deleteInfoFontSize = "";

        private string _deleteInfoMaxNumber = "";


        /// <summary>
        /// Filled from the "StudyList" dictionary entry.
        /// </summary>
        private string _studyList = "";

        private string _studyListFontName = "";

        private string _studyListFontSize = "";

        private string _studyListMaxNumber = "";


        /// <summary>
        /// Filled from the "Execute" dictionary entry.
        /// </summary>
        private string _execute = "";

        private string _executeFontName = "";

        private string _executeFontSize = "";

        private string _executeMaxNumber = "";


        /// <summary>
        /// Filled from the "Close" dictionary entry.
        /// </summary>
        private string _close = "";

        private string _closeFontName = "";

        private string _closeFontSize = "";

        private string _closeMaxNumber = "";

        #endregion Backup Phrases

        #region Backup GridView Headers

        /// <summary>
        /// Header groups carry only text, font name and font size; GetLocalizeValues reads no max
        /// number for column headers.
        /// </summary>
        private string _patientIDHeader = "";

        private string _patientIDHeaderFontName = "";

        private string _patientIDHeaderFontSize = "";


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

        #endregion Backup GridView Headers

        #region Backup Output Phrases

        /// <summary>
        /// Filled from the "OutputData" dictionary entry.
        /// </summary>
        private string _outputData = "";


        private string _outputDataFontName = "";


        private string _outputDataFontSize = "";


        private string _outputDataMaxNumber = "";

        #endregion Backup Output Phrases

        #region Backup Title Caption Phrases


        /// <summary>
        /// Filled from the "TitleCaption" dictionary entry.
        /// </summary>
        private string _titleCaption = "";


        private string _titleCaptionFontName = "";


        private string _titleCaptionFontSize = "";


        private string _titleCaptionMaxNumber = "";

        #endregion Backup Title Caption Phrases


        #region Alert Text
        /// <summary>
        /// Message texts in this region are shown through System.Windows.MessageBox; only the
        /// select-type, save-location, select-study, title and confirmation texts are used by
        /// handlers here, the rest are exposed only as bindable properties.
        /// </summary>
        private string _selectTypeMessage = "";

        private string _selectTypeMessageFontName = "";

        private string _selectTypeMessageFontSize = "";

        private string _selectTypeMessageMaxNumber = "";

        private string _saveLocationMessage = "";

        private string _saveLocationMessageFontName = "";

        private string _saveLocationMessageFontSize = "";

        private string _saveLocationMessageMaxNumber = "";

        private string _selectStudyMessage = "";

        private string _selectStudyMessageFontName = "";

        private string _selectStudyMessageFontSize = "";

        private string _selectStudyMessageMaxNumber = "";


        /// <summary>
        /// Used as the caption of every message box OnExecuteButtonClick shows, including the
        /// OK/Cancel confirmation.
        /// </summary>
        private string _messageBoxTitle = "";

        private string _messageBoxTitleFontName = "";

        private string _messageBoxTitleFontSize = "";

        private string _messageBoxTitleMaxNumber = "";
        

        private string _backupConfirmationMessage = "";

        private string _backupConfirmationMessageFontName = "";

        private string _backupConfirmationMessageFontSize = "";

        private string _backupConfirmationMessageMaxNumber = "";


        /// <summary>
        /// Filled from "InvalidPathMessage"; nothing in this class shows it.
        /// </summary>
        private string _invalidPathMessage = "";

        private string _invalidPathMessageFontName = "";

        private string _invalidPathMessageFontSize = "";

        private string _invalidPathMessageMaxNumber = "";

        /// <summary>
        /// Filled from "ReplaceStudyZipMessage"; nothing in this class shows it.
        /// </summary>
        private string _replaceStudyZipMessage = "";

        private string _replaceStudyZipMessageFontName = "";

        private string _replaceStudyZipMessageFontSize = "";

        private string _replaceStudyZipMessageMaxNumber = "";

        /// <summary>
        /// Filled from "LogFilesNotFoundMessage"; nothing in this class shows it.
        /// </summary>
        private string _logFilesNotFoundMessage = "";

        private string _logFilesNotFoundMessageFontName = "";

        private string _logFilesNotFoundMessageFontSize = "";

        private string _logFilesNotFoundMessageMaxNumber = "";

        /// <summary>
        /// Filled from "StudyAbortedMessage"; nothing in this class shows it.
        /// </summary>
        private string _studyAbortedMessage = "";

        private string _studyAbortedMessageFontName = "";

        private string _studyAbortedMessageFontSize = "";

        private string _studyAbortedMessageMaxNumber = "";

        /// <summary>
        /// Filled from "BackupCompletedMessage"; nothing in this class shows it.
        /// </summary>
        private string _backupCompletedMessage = "";

        private string _backupCompletedMessageFontName = "";

        private string _backupCompletedMessageFontSize = "";

        private string _backupCompletedMessageMaxNumber = "";

        #endregion Alert Text

        #region Selectall and deselectall

        /// <summary>
        /// Filled from the "SelectAll" dictionary entry.
        /// </summary>
        private string _selectAll = "";

        private string _selectAllFontName = "";

        private string _selectAllFontSize = "";

        private string _selectAllMaxNumber = "";

        /// <summary>
        /// Filled from the dictionary key "ReleaseAll", not "DeSelectAll", so a dictionary entry
        /// named "DeSelectAll" would leave these fields empty.
        /// </summary>
        private string _deSelectAll = "";

        private string _deSelectAllFontName = "";

        private string _deSelectAllFontSize = "";

        private string _deSelectAllMaxNumber = "";

        #endregion Selectall and deselectall


        /// <summary>
        /// Bound to the settings checkbox; the getter reads the model's SettingCheckState, so a
        /// value changed on the model shows here only after a notification for this name.
        /// </summary>
        public bool OptionCheckState
        {
            get { return _backupModel.SettingCheckState; }
            // The new value is stored on the model before branching, so the model's reading code
            // already sees the checked state when InitializeReading runs.
            set
            {
                _backupModel.SettingCheckState = value;
                if (_backupModel.SettingCheckState==true)
                {
                    // SettingFiles is raised only around InitializeReading and dropped right
                    // after, so other categories read later do not pick up settings files.
                    // Example: a reported SettingFileSize of 3,145,728 bytes adds 3 MB to the
                    // total.
                    _backupModel.SetType.SettingFiles = true;
                    _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.SettingType);
                    this.AddOutputSize(_backupModel.SettingFileSize);
                    _backupModel.SetType.SettingFiles = false;
                    base.OnPropertyChanged("OptionCheckState");
                }
                else
                {
                    // Subtracts the size before zeroing it; swapping these two lines would
                    // subtract nothing and leave the settings bytes counted in the total.
                    this.ReduceOutputSize(_backupModel.SettingFileSize);
                    _backupModel.SettingFileSize = 0;
                    _backupModel.SettingFileList.Clear();
                    base.OnPropertyChanged("OptionCheckState");
                }                        
            }
        }

        /// <summary>
        /// Bound to the data checkbox; what checking does depends on the model's Role compared with
        /// the maintenance role constant.
        /// </summary>
        public bool DataCheckState
        {
            get { return _backupModel.DataCheckState; }
            set
            {
                _backupModel.DataCheckState= value;
                if (_backupModel.DataCheckState==true)
                {
                    // Only the maintenance role reads data files and counts their size; any other
                    // role calls ReadPatientTable and adds nothing to the output total.
                    if (_backupModel.Role == _backupModel.DeserializedObject.BackupConstants.MaintenanceRole)
                    {
                        _backupModel.SetType.DataFiles = true;
                        _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.DataType);
                        this.AddOutputSize(_backupModel.DataFileSize);
                        _backupModel.SetType.DataFiles = false;
                    }
                    else
                    {
                        _backupModel.ReadPatientTable();
                    }

                    base.OnPropertyChanged("DataCheckState");
                }
                else
                {
                    // The size is subtracted only for the maintenance role, matching the check
                    // branch where only that role added it, so the total stays balanced for both
                    // roles.
                    if (_backupModel.Role == _backupModel.DeserializedObject.BackupConstants.MaintenanceRole)
                    {
                        this.ReduceOutputSize(_backupModel.DataFileSize);
                        _backupModel.DataFileSize = 0;
                        _backupModel.DataFileList.Clear();
                    }
                    base.OnPropertyChanged("DataCheckState");
                }
            }
        }

        /// <summary>
        /// Bound to the log checkbox; log reading honours the duration setting, so
        /// DurationCheckState and CheckDates re-read logs when the date filter changes.
        /// </summary>
        public bool LogCheckState
        {
            get { return _backupModel.LogCheckState; }
            set
            {
                _backupModel.LogCheckState = value;
                if (_backupModel.LogCheckState == true)
                {
                    // Checking logs enables the duration checkbox and both date pickers, which are
                    // shared with the study category.
                    EnableLogRelatedConstrols();
                    _backupModel.SetType.LogFiles = true;
                    _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.LogType);
                    this.AddOutputSize(_backupModel.LogFileSize);
                    _backupModel.SetType.LogFiles = false;
                    base.OnPropertyChanged("LogCheckState");
                }
                else
                {
                    // The duration and date controls stay enabled while studies are still checked,
                    // because the study category uses them too; they are disabled only when
                    // neither category is checked.
                    if (_backupModel.ImageCheckState == false)
                    {
                        DisableLogRelatedConstrols();
                    }
                    // Same order as the settings branch: subtract the reported bytes, then zero
                    // them, then clear the file list.
                    this.ReduceOutputSize(_backupModel.LogFileSize);
                    _backupModel.LogFileSize = 0;
                    _backupModel.LogFileList.Clear();
                    base.OnPropertyChanged("LogCheckState");
                }
                
            }
        }

        /// <summary>
        /// Bound to the study checkbox but backed by the model's ImageCheckState; checking fills
        /// the study list, filtered by date only when the duration checkbox and both dates are set.
        /// </summary>
        public bool StudyCheckState
        {
            get { return _backupModel.ImageCheckState; }
            set
            {
                _backupModel.ImageCheckState = value;
                if (_backupModel.ImageCheckState == true)
                {
                    EnableStudyRelatedControls();
                    // With duration checked but either date null, nothing is populated, so the
                    // list stays as it was until CheckDates or DurationCheckState runs again with
                    // both dates.
                    if (_backupModel.DurationCheckState == true)
                    {
                        if (this.StartDate.Date != null)
                        {
                            if (this.EndDate.Date != null)
                            {
                                _backupModel.PopulateImagesWithFilter();
                            }
                        }
                    }
                    else
                    {
                        _backupModel.PopulateImages();
                    }
                    base.OnPropertyChanged("StudyCheckState");
                }
                else
                {

                    // When logs are still checked only the study list and the protect checkbox are
                    // disabled, leaving duration and dates usable for logs; the select and
                    // deselect buttons keep their current state in that case.
                    if (_backupModel.LogCheckState == true)
                    {
                        IsStudyListEnabled = false;
                        IsProtectPersonalInfoCheckBoxEnabled = false;
                    }else
                    DisableStudyRelatedControls();
                    // Runs in both branches: the else above covers only the
                    // DisableStudyRelatedControls call, so images are cleared whether or not logs
                    // remain checked.
                    _backupModel.ClearImages();
                    base.OnPropertyChanged("StudyCheckState");
                }
               
            }
        }

        /// <summary>
        /// Bound to the personal-information checkbox; both branches do the same recalculation so
        /// the image size reflects the new flag, which the model reads in GetImageOutputSize.
        /// </summary>
        public bool DeletePersonalInfoCheckState
        {
            get { return _backupModel.PersonalInfoCheckState; }
            set
            {
                _backupModel.PersonalInfoCheckState = value;
                if (_backupModel.PersonalInfoCheckState == true)
                {
                    // With no studies selected there is nothing to size, so only the notification
                    // is raised. Example with one selected: a 20,971,520-byte image size removes
                    // 20 MB, and a recomputed 10,485,760 bytes adds 10 MB back.
                    if (_backupModel.SelectedStudy.Count > 0)
                    {
                        this.ReduceOutputSize(_backupModel.ImageFileSize);
                        _backupModel.ImageFileSize = 0;
                        _backupModel.StudyFileList.Clear();
                        _backupModel.GetImageOutputSize();
                        this.AddOutputSize(_backupModel.ImageFileSize);
                        base.OnPropertyChanged("DeletePersonalInfoCheckState");
                    }
                    else
                    {
                        base.OnPropertyChanged("DeletePersonalInfoCheckState");
                    }
                }
                else
                {
                    // Mirror of the checked branch: remove the old image bytes, clear the study
                    // file list, recompute with the flag now off and add the new bytes.
                    if (_backupModel.SelectedStudy.Count > 0)
                    {
                        this.ReduceOutputSize(_backupModel.ImageFileSize);
                        _backupModel.ImageFileSize = 0;
                        _backupModel.StudyFileList.Clear();
                        _backupModel.GetImageOutputSize();
                        this.AddOutputSize(_backupModel.ImageFileSize);
                        base.OnPropertyChanged("DeletePersonalInfoCheckState");
                    }
                    else
                    {
                        base.OnPropertyChanged("DeletePersonalInfoCheckState");
                    }
                }
            }
        }

        /// <summary>
        /// Bound to the duration checkbox; switching it re-reads studies and logs so the totals
        /// match the filter that is now in effect.
        /// </summary>
        public bool DurationCheckState
        {
            get { return _backupModel.DurationCheckState; }
            set
            {
                _backupModel.DurationCheckState = value;
                if (_backupModel.DurationCheckState == true)
                {
                    // Turning duration on with either date still null only stores the flag and
                    // notifies; the existing study and log lists stay unfiltered until both dates
                    // are set.
                    if (this.StartDate.Date != null)
                    {
                        if (this.EndDate.Date != null)
                        {
                            if (StudyCheckState == true)
                            {
                                _backupModel.PopulateImagesWithFilter();
                            }
                            // Log refresh: remove the old byte count, zero it, clear the list and
                            // re-read under the LogFiles flag, so the total never counts both the
                            // old and the new log set.
                            if (LogCheckState == true)
                            {
                                _backupModel.SetType.LogFiles = true;
                                this.ReduceOutputSize(_backupModel.LogFileSize);
                                _backupModel.LogFileSize = 0;
                                _backupModel.LogFileList.Clear();
                                _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.LogType);
                                this.AddOutputSize(_backupModel.LogFileSize);
                                _backupModel.SetType.LogFiles = false;
                            }
                            base.OnPropertyChanged("DurationCheckState");
                        }
                        else
                        {
                            base.OnPropertyChanged("DurationCheckState");
                        }
                    }
                    else
                    {
                        base.OnPropertyChanged("DurationCheckState");
                    }
                }
                else
                {
                    // Turning duration off repopulates studies without the filter and re-reads
                    // logs the same way, undoing any earlier date narrowing.
                    if (StudyCheckState == true)
                    {
                        _backupModel.PopulateImages();
                    }
                    if (LogCheckState == true)
                    {
                        _backupModel.SetType.LogFiles = true;
                        this.ReduceOutputSize(_backupModel.LogFileSize);
                        _backupModel.LogFileSize = 0;
                        _backupModel.LogFileList.Clear();
                        _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.LogType);
                        this.AddOutputSize(_backupModel.LogFileSize);
                        _backupModel.SetType.LogFiles = false;
                    }
                    base.OnPropertyChanged("DurationCheckState");
                }
            }
        }

        /// <summary>
        /// Replacing the picker object notifies bindings, but the constructor's instance is the one
        /// EnableControls and the related enable methods switch through the backing field.
        /// </summary>
        public DatePickerViewModel StartDate
        {
            get { return this._startDate ; }
            set
            {
                this._startDate= value;
                base.OnPropertyChanged("StartDate");
            }
        }

        public DatePickerViewModel EndDate
        {
            get { return this._endDate; }
            set
            {
                this._endDate = value;
                base.OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Text form of the total, set by AddOutputSize and ReduceOutputSize and reset to "0 MB" in
        /// the constructor.
        /// </summary>
        public string OutputSizeinMB
        {
            get { return _outputSizeinMB; }
            set
            {
                _outputSizeinMB = value;
                base.OnPropertyChanged("OutputSizeinMB");
            }
        }

        /// <summary>
        /// Set only by the folder dialog in this class; OnExecuteButtonClick also copies it into
        /// the model's WorkFolder.
        /// </summary>
        public string DestinationPath
        {
            get { return _destinationPath; }
            set
            {
                _destinationPath = value;
                base.OnPropertyChanged("DestinationPath");
            }
        }

        /// <summary>
        /// Raw megabyte total; callers change it only through AddOutputSize and ReduceOutputSize,
        /// which keep OutputSizeinMB in step.
        /// </summary>
        public double OutputSize
        {
            get { return _outputSize; }
            set
            {
                _outputSize = value;
                base.OnPropertyChanged("OutputSize");
            }
        }

        /// <summary>
        /// Takes a byte count, divides it by 1024 * 1024 = 1,048,576 as a double and adds it.
        /// Example: 1,572,864 bytes gives 1.5, so a total of 2 becomes 3.5 and the text becomes
        /// "3.5 MB".
        /// </summary>
        public void AddOutputSize(double tempSize)
        {
            // The integer product 1,048,576 is converted to double for the division because
            // tempSize is a double, so no integer truncation takes place.
            double totalSize = tempSize / (1024 * 1024);
            this.OutputSize += totalSize;
            // Rounded only for display; the stored total keeps full precision so later adds and
            // reductions do not compound rounding.
            this.OutputSizeinMB = Math.Round(OutputSize, 4) + _outputSizeUnit;
        }

        /// <summary>
        /// Inverse of AddOutputSize with no lower bound; the total is correct only while every
        /// reduction passes the same byte count that was added for that category.
        /// </summary>
        public void ReduceOutputSize(double tempSize)
        {
            double totalSize = tempSize / (1024 * 1024);
            this.OutputSize -= totalSize;
            // Example: a total of 3.5 reduced by 1,572,864 bytes becomes 2, shown as "2 MB".
            this.OutputSizeinMB = Math.Round(OutputSize, 4) + _outputSizeUnit;
        }

        /// <summary>
        /// Created in the constructor around DoMultipleChange, which receives the lists of studies
        /// added to and removed from the view's selection.
        /// </summary>
        public SelectionChangedCommand<Study> StudyListChanged { get; set; }

        /// <summary>
        /// Assigned from the model in model_PropertyChanged; uses this.OnPropertyChanged, unlike
        /// the base-qualified calls elsewhere.
        /// </summary>
        public ObservableCollection<Study> StudyListCollection
        {
            get { return _studylist; }
            set
            {
                _studylist = value;
                this.OnPropertyChanged("StudyListCollection");
            }
        }


        /// <summary>
        /// Reads and writes the model's SelectedStudy, so the list edited in DoMultipleChange and
        /// counted in OnExecuteButtonClick is the one the model holds.
        /// </summary>
        public List<Study> SelectedStudy
        {
            get { return _backupModel.SelectedStudy; }
            set { _backupModel.SelectedStudy = value; }
        }

        /// <summary>
        /// Order matters: the model and dictionary are stored before GetLocalizeValues and
        /// ShowControls read them, and both date pickers exist before EnableControls sets their
        /// IsEnabled.
        /// </summary>
        public BackupDomainExtenderViewModel(BackupItemModel _Model, LocalizeDictionary localizeDictionary)
        {
            this._backupModel = _Model;
            this.LocalizeDictionary = localizeDictionary;
            this._startDate = new DatePickerViewModel(this);
            this._endDate = new DatePickerViewModel(this);        
            // Fills the phrase fields directly before any binding exists, so no change
            // notifications are needed for them.
            GetLocalizeValues();
            EnableControls();
            ShowControls();
            // Gives the model a fresh empty selection, so studies selected in an earlier session
            // are not counted.
            SelectedStudy = new List<Study>();
            // From here on, model changes to the study list, Value, Min and Max are copied into
            // this view model by model_PropertyChanged.
            _backupModel.PropertyChanged += new PropertyChangedEventHandler(model_PropertyChanged);
            this.OutputSize = 0;
            // Sets the text to "0 MB" explicitly, since the OutputSize setter alone does not
            // update OutputSizeinMB.
            this.OutputSizeinMB = 0 + _outputSizeUnit;
            StudyListChanged = new SelectionChangedCommand<Study>(DoMultipleChange);
        }

        #region Commands
     

        /// <summary>
        /// The command parameter is ignored; the folder dialog supplies the path.
        /// </summary>
        public RelayCommand BrowseCommand
        {
            get
            {
                return _browseCommand ?? (_browseCommand = new RelayCommand(param => this.OnBrowseButtonClick()));
            }
        }

        /// <summary>
        /// Runs the validation and confirmation in OnExecuteButtonClick; the parameter is ignored.
        /// </summary>
        public RelayCommand ExecuteCommand
        {
            get
            {
                return _executeCommand ?? (_executeCommand = new RelayCommand(param => this.OnExecuteButtonClick()));
            }
        }

        /// <summary>
        /// Forwards to the model's closeView.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand= new RelayCommand(param => this.onCloseButtonClick()));
            }
        }

        /// <summary>
        /// Forwards to the model's SelectAll.
        /// </summary>
        public RelayCommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand ?? (_selectAllCommand = new RelayCommand(param => this.onSelectAllButtonClick()));
            }
        }

        /// <summary>
        /// Forwards to the model's DeSelectAll.
        /// </summary>
        public RelayCommand DeSelectAllCommand
        {
            get
            {
                return _deSelectAllCommand ?? (_deSelectAllCommand = new RelayCommand(param => this.onDeSelectAllButtonClick()));
            }
        }

        #endregion Commands

        #region Event Handlers

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: at least one category, then a
        /// destination, then at least one study when studies are checked; each failure shows one
        /// information box and leaves the model untouched.
        /// </summary>
        private void OnExecuteButtonClick()
        {
            if ((OptionCheckState == false) && (DataCheckState == false) && (LogCheckState == false) && (StudyCheckState == false))
            {
                System.Windows.MessageBox.Show(SelectTypeMessage, MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (string.IsNullOrEmpty(DestinationPath))
            {
                System.Windows.MessageBox.Show(SaveLocationMessage, MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Only the study category needs a selection; settings, data and log backups can run
            // with SelectedStudy empty.
            if ((StudyCheckState == true) && (SelectedStudy.Count == 0))
            {
                System.Windows.MessageBox.Show(SelectStudyMessage, MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // WorkFolder is written before the confirmation, so it keeps DestinationPath even when
            // the user then presses Cancel.
            _backupModel.DeserializedObject.WorkFolder = DestinationPath;

            MessageBoxResult r = System.Windows.MessageBox.Show(BackupConfirmationMessage, MessageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (r == MessageBoxResult.OK)
            {
                // Controls are disabled before Initialize runs; nothing in this class re-enables
                // them afterwards, so the screen stays locked unless EnableControls is called from
                // elsewhere.
                DisableControls();
                _backupModel.Initialize();
            }

        }

        /// <summary>
        /// Uses the Windows Forms folder dialog; on OK the chosen path goes to both the model's
        /// WorkFolder and DestinationPath, while Cancel leaves both as they were.
        /// </summary>
        private void OnBrowseButtonClick()
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            DialogResult result = fbd.ShowDialog();

            if (result == DialogResult.OK && fbd.SelectedPath != null)
            {
                _backupModel.DeserializedObject.WorkFolder = fbd.SelectedPath;
                this.DestinationPath = fbd.SelectedPath;
            }
            // Reset runs after every dialog, including a cancelled one.
            _backupModel.Reset();
        }

        private void onCloseButtonClick()
        {
            _backupModel.closeView();
        }

        private void onSelectAllButtonClick()
        {
            _backupModel.SelectAll();
        }

        private void onDeSelectAllButtonClick()
        {
            _backupModel.DeSelectAll();
        }

        /// <summary>
        /// Repeats the refresh DurationCheckState performs when turned on; it does nothing unless
        /// duration is checked and both dates are non-null, so it can be called after any date
        /// change without extra checks.
        /// </summary>
        public void CheckDates()
        {
            if (DurationCheckState == true)
            {
                if (this.StartDate.Date != null)
                {
                    if (this.EndDate.Date != null)
                    {
                        // Studies are re-filtered before logs are re-read; the two steps share no
                        // state, so their order only affects the sequence of model calls.
                        if (StudyCheckState == true)
                        {
                            _backupModel.PopulateImagesWithFilter();
                        }
                        if (LogCheckState == true)
                        {
                            // Same subtract, zero, clear, re-read and add sequence as in
                            // DurationCheckState, so the total swaps the old log bytes for the new
                            // ones.
                            _backupModel.SetType.LogFiles = true;
                            this.ReduceOutputSize(_backupModel.LogFileSize);
                            _backupModel.LogFileSize = 0;
                            _backupModel.LogFileList.Clear();
                            _backupModel.InitializeReading(_backupModel.DeserializedObject.BackupConstants.LogType);
                            this.AddOutputSize(_backupModel.LogFileSize);
                            _backupModel.SetType.LogFiles = false;
                        }
                    }
                }
            }
        }

        #endregion Event Handlers


        #region Phrases

        /// <summary>
        /// Set in the constructor and read only by GetLocalizeValues, which walks its LocalizeList.
        /// </summary>
        public LocalizeDictionary LocalizeDictionary { get; set; }

        /// <summary>
        /// Every phrase property below follows the same pattern: the setter stores the value and
        /// raises a notification whose name string must match the property name exactly, including
        /// spellings like "Fontname", or bound controls will not update.
        /// </summary>
        public string Setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                base.OnPropertyChanged("Setting");
            }
        }

        /// <summary>
        /// Named "Fontname" with a lower-case n, so bindings must use that spelling rather than the
        /// field's "FontName".
        /// </summary>
        public string SettingFontname
        {
            get { return _settingFontName; }
            set
            {
                _settingFontName = value;
                base.OnPropertyChanged("SettingFontname");
            }
        }

        public string SettingFontsize
        {
            get { return _settingFontSize; }
            set
            {
                _settingFontSize = value;
                base.OnPropertyChanged("SettingFontsize");
            }
        }

        /// <summary>
        /// Holds the dictionary's MaxNumber converted to a string; nothing in this class reads it
        /// back as a number.
        /// </summary>
        public string SettingMaxnumber
        {
            get { return _settingMaxNumber; }
            set
            {
                _settingMaxNumber = value;
                base.OnPropertyChanged("SettingMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the BackupImage group expose the "BackupImage" dictionary entry loaded
        /// into the matching fields.
        /// </summary>
        public string BackupImage
        {
            get { return _backupImage; }
            set
            {
                _backupImage = value;
                base.OnPropertyChanged("BackupImage");
            }
        }

        public string BackupImageFontname
        {
            get { return _backupImageFontName; }
            set
            {
                _backupImageFontName = value;
                base.OnPropertyChanged("BackupImageFontname");
            }
        }

        public string BackupImageFontsize
        {
            get { return _backupImageFontSize; }
            set
            {
                _backupImageFontSize = value;
                base.OnPropertyChanged("BackupImageFontsize");
            }
        }

        public string BackupImageMaxnumber
        {
            get { return _backupImageMaxNumber; }
            set
            {
                _backupImageMaxNumber = value;
                base.OnPropertyChanged("BackupImageMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the BackupData group expose the "BackupData" dictionary entry.
        /// </summary>
        public string BackupData
        {
            get { return _backupData; }
            set
            {
                _backupData = value;
                base.OnPropertyChanged("BackupData");
            }
        }

        public string BackupDataFontname
        {
            get { return _backupDataFontName; }
            set
            {
                _backupDataFontName = value;
                base.OnPropertyChanged("BackupDataFontname");
            }
        }

        public string BackupDataFontsize
        {
            get { return _backupDataFontSize; }
            set
            {
                _backupDataFontSize = value;
                base.OnPropertyChanged("BackupDataFontsize");
            }
        }

        public string BackupDataMaxnumber
        {
            get { return _backupDataMaxNumber; }
            set
            {
                _backupDataMaxNumber = value;
                base.OnPropertyChanged("BackupDataMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the BackupLog group expose the "BackupLog" dictionary entry.
        /// </summary>
        public string BackupLog
        {
            get { return _backupLog; }
            set
            {
                _backupLog = value;
                base.OnPropertyChanged("BackupLog");
            }
        }

        public string BackupLogFontname
        {
            get { return _backupLogFontName; }
            set
            {
                _backupLogFontName = value;
                base.OnPropertyChanged("BackupLogFontname");
            }
        }

        public string BackupLogFontsize
        {
            get { return _backupLogFontSize; }
            set
            {
                _backupLogFontSize = value;
                base.OnPropertyChanged("BackupLogFontsize");
            }
        }

        public string BackupLogMaxnumber
        {
            get { return _backupLogMaxNumber; }
            set
            {
                _backupLogMaxNumber = value;
                base.OnPropertyChanged("BackupLogMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the SaveLocation group expose the "SaveLocation" dictionary entry.
        /// </summary>
        public string SaveLocation
        {
            get { return _saveLocation; }
            set
            {
                _saveLocation = value;
                base.OnPropertyChanged("SaveLocation");
            }
        }

        public string SaveLocationFontname
        {
            get { return _saveLocationFontName; }
            set
            {
                _saveLocationFontName = value;
                base.OnPropertyChanged("SaveLocationFontname");
            }
        }

        public string SaveLocationFontsize
        {
            get { return _saveLocationFontSize; }
            set
            {
                _saveLocationFontSize = value;
                base.OnPropertyChanged("SaveLocationFontsize");
            }
        }

        public string SaveLocationMaxnumber
        {
            get { return _saveLocationMaxNumber; }
            set
            {
                _saveLocationMaxNumber = value;
                base.OnPropertyChanged("SaveLocationMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the Browse group expose the "Browse" dictionary entry.
        /// </summary>
        public string Browse
        {
            get { return _browse; }
            set
            {
                _browse = value;
                base.OnPropertyChanged("Browse");
            }
        }

        public string BrowseFontname
        {
            get { return _browseFontName; }
            set
            {
                _browseFontName = value;
                base.OnPropertyChanged("BrowseFontname");
            }
        }

        public string BrowseFontsize
        {
            get { return _browseFontSize; }
            set
            {
                _browseFontSize = value;
                base.OnPropertyChanged("BrowseFontsize");
            }
        }

        public string BrowseMaxnumber
        {
            get { return _browseMaxNumber; }
            set
            {
                _browseMaxNumber = value;
                base.OnPropertyChanged("BrowseMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the SpecifyDuration group expose the "SpecifyDuration" dictionary entry.
        /// </summary>
        public string SpecifyDuration
        {
            get { return _specifyDuration; }
            set
            {
                _specifyDuration = value;
                base.OnPropertyChanged("SpecifyDuration");
            }
        }

        public string SpecifyDurationFontname
        {
            get { return _specifyDurationFontName; }
            set
            {
                _specifyDurationFontName = value;
                base.OnPropertyChanged("SpecifyDurationFontname");
            }
        }

        public string SpecifyDurationFontsize
        {
            get { return _specifyDurationFontSize; }
            set
            {
                _specifyDurationFontSize = value;
                base.OnPropertyChanged("SpecifyDurationFontsize");
            }
        }

        public string SpecifyDurationMaxnumber
        {
            get { return _specifyDurationMaxNumber; }
            set
            {
                _specifyDurationMaxNumber = value;
                base.OnPropertyChanged("SpecifyDurationMaxnumber");
            }
        }


        /// <summary>
        /// Backed by the _deleteInfo fields, which GetLocalizeValues fills from the
        /// "DeletePersonalInformation" key.
        /// </summary>
        public string DeletePersonalInformation
        {
            get { return _deleteInfo; }
            set
            {
                _deleteInfo = value;
                base.OnPropertyChanged("DeletePersonalInformation");
            }
        }

        public string DeletePersonalInformationFontname
        {
            get { return _deleteInfoFontName; }
            set
            {
                _deleteInfoFontName = value;
                base.OnPropertyChanged("DeletePersonalInformationFontname");
            }
        }

        public string DeletePersonalInformationFontsize
        {
            get { return _deleteInfoFontSize; }
            set
            {
                _deleteInfoFontSize = value;
                base.OnPropertyChanged("DeletePersonalInformationFontsize");
            }
        }

        public string DeletePersonalInformationMaxnumber
        {
            get { return _deleteInfoMaxNumber; }
            set
            {
                _deleteInfoMaxNumber = value;
                base.OnPropertyChanged("DeletePersonalInformationMaxnumber");
            }
        }


        /// <summary>
        /// Properties in the StudyList group expose the "StudyList" dictionary entry.
        /// </summary>
        public string StudyList
        {
            get { return _studyList; }
            set
            {
                _studyList = value;
                base.OnPropertyChanged("StudyList");
            }
        }

        public string StudyListFontname
        {
            get { return _studyListFontName; }
            set
            {
                _studyListFontName = value;
                base.OnPropertyChanged("StudyListFontname");
            }
        }

        public string StudyListFontsize
        {
            get { return _studyListFontSize; }
            set
            {
                _studyListFontSize = value;
                base.OnPropertyChanged("StudyListFontsize");
            }
        }

        public string StudyListMaxnumber
        {
            get { return _studyListMaxNumber; }
            set
            {
                _studyListMaxNumber = value;
                base.OnPropertyChanged("StudyListMaxnumber");
            }
        }


        /// <summary>
        /// Column header texts have only value properties here; their font name and size fields are
        /// filled but not exposed.
        /// </summary>
        public string PatientIDHeader
        {
            get { return _patientIDHeader; }
            set
            {
                _patientIDHeader = value;
                base.OnPropertyChanged("PatientIDHeader");
            }
        }

        public string PatientNameHeader
        {
            get { return _patientNameHeader; }
            set
            {
                _patientNameHeader = value;
                base.OnPropertyChanged("PatientNameHeader");
            }
        }

        public string StudyDateHeader
        {
            get { return _studyDateHeader; }
            set
            {
                _studyDateHeader = value;
                base.OnPropertyChanged("StudyDateHeader");
            }
        }

        public string StudyTimeHeader
        {
            get { return _studyTimeHeader; }
            set
            {
                _studyTimeHeader = value;
                base.OnPropertyChanged("StudyTimeHeader");
            }
        }

        public string AccessionNoHeader
        {
            get { return _accessionNoHeader; }
            set
            {
                _accessionNoHeader = value;
                base.OnPropertyChanged("AccessionNoHeader");
            }
        }

        public string ImageCountHeader
        {
            get { return _imageCountHeader; }
            set
            {
                _imageCountHeader = value;
                base.OnPropertyChanged("ImageCountHeader");
            }
        }


        /// <summary>
        /// The OutputData group is declared in reverse order, but each property still notifies
        /// under its own name.
        /// </summary>
        public string OutputDataMaxNumber
        {
            get { return _outputDataMaxNumber; }
            set
            {
                _outputDataMaxNumber = value;
                base.OnPropertyChanged("OutputDataMaxNumber");
            }
        }

        public string OutputDataFontSize
        {
            get { return _outputDataFontSize; }
            set
            {
                _outputDataFontSize = value;
                base.OnPropertyChanged("OutputDataFontSize");
            }
        }

        public string OutputDataFontName
        {
            get { return _outputDataFontName; }
            set
            {
                _outputDataFontName = value;
                base.OnPropertyChanged("OutputDataFontName");
            }
        }

        public string OutputData
        {
            get { return _outputData; }
            set
            {
                _outputData = value;
                base.OnPropertyChanged("OutputData");
            }
        }


        /// <summary>
        /// Properties in the Execute group expose the "Execute" dictionary entry.
        /// </summary>
        public string Execute
        {
            get { return _execute; }
            set
            {
                _execute = value;
                base.OnPropertyChanged("Execute");
            }
        }

        public string ExecuteFontname
        {
            get { return _executeFontName; }
            set
            {
                _executeFontName = value;
                base.OnPropertyChanged("ExecuteFontname");
            }
        }

        public string ExecuteFontsize
        {
            get { return _executeFontSize; }
            set
            {
                _executeFontSize = value;
                base.OnPropertyChanged("ExecuteFontsize");
            }
        }

        public string ExecuteMaxnumber
        {
            get { return _executeMaxNumber; }
            set
            {
                _executeMaxNumber = value;
                base.OnPropertyChanged("ExecuteMaxnumber");
            }
        }

        /// <summary>
        /// Properties in the Close group expose the "Close" dictionary entry.
        /// </summary>
        public string Close
        {
            get { return _close; }
            set
            {
                _close = value;
                base.OnPropertyChanged("Close");
            }
        }

        public string CloseFontname
        {
            get { return _closeFontName; }
            set
            {
                _closeFontName = value;
                base.OnPropertyChanged("CloseFontname");
            }
        }

        public string CloseFontsize
        {
            get { return _closeFontSize; }
            set
            {
                _closeFontSize = value;
                base.OnPropertyChanged("CloseFontsize");
            }
        }

        public string CloseMaxnumber
        {
            get { return _closeMaxNumber; }
            set
            {
                _closeMaxNumber = value;
                base.OnPropertyChanged("CloseMaxnumber");
            }
        }


        /// <summary>
        /// SelectAll properties mix "FontName" and "Fontsize" casings; bindings must use each exact
        /// name as declared.
        /// </summary>
        public string SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                base.OnPropertyChanged("SelectAll");
            }
        }

        public string SelectAllFontName
        {
            get { return _selectAllFontName; }
            set
            {
                _selectAllFontName = value;
                base.OnPropertyChanged("SelectAllFontName");
            }
        }

        public string SelectAllFontsize
        {
            get { return _selectAllFontSize; }
            set
            {
                _selectAllFontSize = value;
                base.OnPropertyChanged("SelectAllFontsize");
            }
        }

        public string SelectAllMaxNumber
        {
            get { return _selectAllMaxNumber; }
            set
            {
                _selectAllMaxNumber = value;
                base.OnPropertyChanged("SelectAllMaxNumber");
            }

        }

        /// <summary>
        /// Exposes text loaded from the "ReleaseAll" dictionary key.
        /// </summary>
        public string DeSelectAll
        {
            get { return _deSelectAll; }
            set
            {
                _deSelectAll = value;
                base.OnPropertyChanged("DeSelectAll");
            }
        }

        public string DeSelectAllFontName
        {
            get { return _deSelectAllFontName; }
            set
            {
                _deSelectAllFontName = value;
                base.OnPropertyChanged("DeSelectAllFontName");
            }
        }

        public string DeSelectAllFontsize
        {
            get { return _deSelectAllFontSize; }
            set
            {
                _deSelectAllFontSize = value;
                base.OnPropertyChanged("DeSelectAllFontsize");
            }
        }

        public string DeSelectAllMaxNumber
        {
            get { return _deSelectAllMaxNumber; }
            set
            {
                _deSelectAllMaxNumber = value;
                base.OnPropertyChanged("DeSelectAllMaxNumber");
            }

        }

        /// <summary>
        /// The title caption group, like OutputData, is declared with the text property last.
        /// </summary>
        public string TitleCaptionMaxNumber
        {
            get { return _titleCaptionMaxNumber; }
            set
            {
                _titleCaptionMaxNumber = value;
                base.OnPropertyChanged("TitleCaptionMaxNumber");
            }
        }

        public string TitleCaptionFontSize
        {
            get { return _titleCaptionFontSize; }
            set
            {
                _titleCaptionFontSize = value;
                base.OnPropertyChanged("TitleCaptionFontSize");
            }
        }

        public string TitleCaptionFontName
        {
            get { return _titleCaptionFontName; }
            set
            {
                _titleCaptionFontName = value;
                base.OnPropertyChanged("TitleCaptionFontName");
            }
        }

        public string TitleCaption
        {
            get { return _titleCaption; }
            set
            {
                _titleCaption = value;
                base.OnPropertyChanged("TitleCaption");
            }
        }

        /// <summary>
        /// Shown when Execute is pressed with no category checked.
        /// </summary>
        public string SelectTypeMessage
        {
            get { return _selectTypeMessage; }
            set
            {
                _selectTypeMessage = value;
                base.OnPropertyChanged("SelectTypeMessage");
            }
        }

        /// <summary>
        /// Shown when Execute is pressed with DestinationPath null or empty.
        /// </summary>
        public string SaveLocationMessage
        {
            get { return _saveLocationMessage; }
            set
            {
                _saveLocationMessage = value;
                base.OnPropertyChanged("SaveLocationMessage");
            }
        }


        /// <summary>
        /// Shown when studies are checked but none is selected.
        /// </summary>
        public string SelectStudyMessage
        {
            get { return _selectStudyMessage; }
            set
            {
                _selectStudyMessage = value;
                base.OnPropertyChanged("SelectStudyMessage");
            }
        }

        public string MessageBoxTitle
        {
            get { return _messageBoxTitle; }
            set
            {
                _messageBoxTitle = value;
                base.OnPropertyChanged("MessageBoxTitle");
            }
        }

        /// <summary>
        /// Shown as an OK/Cancel question; only OK starts the backup.
        /// </summary>
        public string BackupConfirmationMessage
        {
            get { return _backupConfirmationMessage; }
            set
            {
                _backupConfirmationMessage = value;
                base.OnPropertyChanged("BackupConfirmationMessage");
            }
        }

        /// <summary>
        /// The remaining message properties have no font or max-number counterparts exposed, though
        /// GetLocalizeValues fills those fields.
        /// </summary>
        public string InvalidPathMessage
        {
            get { return _invalidPathMessage; }
            set
            {
                _invalidPathMessage = value;
                base.OnPropertyChanged("InvalidPathMessage");
            }
        }

        public string ReplaceStudyZipMessage
        {
            get { return _replaceStudyZipMessage; }
            set
            {
                _replaceStudyZipMessage = value;
                base.OnPropertyChanged("ReplaceStudyZipMessage");
            }
        }

        public string LogFilesNotFoundMessage
        {
            get { return _logFilesNotFoundMessage; }
            set
            {
                _logFilesNotFoundMessage = value;
                base.OnPropertyChanged("LogFilesNotFoundMessage");
            }
        }

        public string StudyAbortedMessage
        {
            get { return _studyAbortedMessage; }
            set
            {
                _studyAbortedMessage = value;
                base.OnPropertyChanged("StudyAbortedMessage");
            }
        }

        public string BackupCompletedMessage
        {
            get { return _backupCompletedMessage; }
            set
            {
                _backupCompletedMessage = value;
                base.OnPropertyChanged("BackupCompletedMessage");
            }
        }

        #endregion Phrases

        #region Log Progress bar Methods

        /// <summary>
        /// Upper bound of the progress bar; starts at 10 and is replaced whenever the model reports
        /// a Max change.
        /// </summary>
        private int _Max = 10;
        public int Max
        {

            get
            {
                return _Max;
            }
            set
            {
                _Max = value;
                base.OnPropertyChanged("Max");
            }
        }
        /// <summary>
        /// Lower bound of the progress bar; starts at 0 and follows the model's Min.
        /// </summary>
        private int _Min = 0;
        public int Min
        {

            get
            {
                return _Min;
            }
            set
            {
                _Min = value;
                base.OnPropertyChanged("Min");
            }
        }
        /// <summary>
        /// Progress value, always kept within the current Min and Max by the setter.
        /// </summary>
        private double _Value = 0;
        public double Value
        {

            get
            {
                return _Value;
            }
            set
            {
                // Clamps against the bounds held at the moment of the call. Example with Min 0 and
                // Max 10: 12 stores 10, -3 stores 0, 7 stores 7; if the model reports a Value
                // before raising Max, the value is cut to the old Max.
                if (value <= _Max)
                {
                    if (value >= _Min)
                    {
                        _Value = value;
                    }
                    else
                    {
                        _Value = _Min;
                    }
                }
                else
                {
                    _Value = _Max;
                }
                // Raised even when the stored value was clamped or unchanged.
                base.OnPropertyChanged("Value");
            }
        }

        private RelayCommand _IncrementAsBackgroundProcess;
        /// <summary>
        /// Cached on first read like the other commands; it only asks the model to advance its
        /// progress, and the new value returns here through the Value notification.
        /// </summary>
        public ICommand IncrementAsBackgroundProcess
        {
            get
            {
                if (_IncrementAsBackgroundProcess == null)
                {
                    _IncrementAsBackgroundProcess = new RelayCommand(param => _backupModel.IncrementProgressBackgroundWorker());
                }
                return _IncrementAsBackgroundProcess;
            }
        }


        private RelayCommand _ResetCounter;

        /// <summary>
        /// Forwards to the model's Reset, the same call the browse handler makes after its dialog.
        /// </summary>
        public ICommand ResetCounter
        {
            get
            {
                if (_ResetCounter == null)
                {
                    _ResetCounter = new RelayCommand(param => _backupModel.Reset());
                }
                return _ResetCounter;
            }
        }

        #endregion Log Progress bar methods

        #region Control Handlers

        /// <summary>
        /// Sets the starting layout: top-level checkboxes, execute, close, browse and save location
        /// on; duration, dates, the protect checkbox and the study list off until a category that
        /// uses them is checked.
        /// </summary>
        internal void EnableControls()
        {
            IsSettingCheckBoxEnabled = true;
            IsDataCheckBoxEnabled = true;
            IsLogCheckBoxEnabled = true;
            IsStudyCheckBoxEnabled = true;
            IsExecuteButtonEnabled = true;
            IsCloseButtonEnabled = true;
            IsBrowseButtonEnabled = true;
            IsSaveLocationEnabled = true;
            IsSpecifyDurationCheckBoxEnabled = false;
            this._startDate.IsEnabled = false;
            this._endDate.IsEnabled = false;
            IsProtectPersonalInfoCheckBoxEnabled = false;
            // The select and deselect buttons are not touched here, so they keep the false default
            // of their backing fields until studies are checked.
            IsStudyListEnabled = false;
        }

        /// <summary>
        /// Turns off every control this class manages, including the select, deselect, browse and
        /// save location ones that EnableControls leaves on or unset.
        /// </summary>
        private void DisableControls()
        {
            IsSettingCheckBoxEnabled = false;
            IsDataCheckBoxEnabled = false;
            IsLogCheckBoxEnabled = false;
            IsStudyCheckBoxEnabled = false;
            IsExecuteButtonEnabled = false;
            IsCloseButtonEnabled = false;
            IsSpecifyDurationCheckBoxEnabled = false;
            _startDate.IsEnabled = false;
            _endDate.IsEnabled = false;
            IsProtectPersonalInfoCheckBoxEnabled = false;
            IsStudyListEnabled = false;
            IsBrowseButtonEnabled = false;
            IsSaveLocationEnabled = false;
            IsSelectAllButtonEnabled = false;
            IsDeSelectAllButtonEnabled = false;
        }

        /// <summary>
        /// Hides the study checkbox, list, protect checkbox and select buttons for the user role
        /// and shows them for the maintenance role; for any other role the fields keep their
        /// default, which is Visibility.Visible because that is the enum's zero value.
        /// </summary>
        private void ShowControls()
        {
            if (_backupModel.Role == _backupModel.DeserializedObject.BackupConstants.UserRole)
            {
                StudyCheckBoxVisibility = Visibility.Hidden;
                StudyListTitleVisibility = Visibility.Hidden;
                StudyListViewVisibility = Visibility.Hidden;
                ProtectPersonalInfoVisibility = Visibility.Hidden;
                SelectAllBtnVisibility = Visibility.Hidden;
                DeSelectAllBtnVisibility = Visibility.Hidden;

            }
            else
                if (_backupModel.Role == _backupModel.DeserializedObject.BackupConstants.MaintenanceRole)
                {
                    StudyCheckBoxVisibility = Visibility.Visible;
                    StudyListTitleVisibility = Visibility.Visible;
                    StudyListViewVisibility = Visibility.Visible;
                    ProtectPersonalInfoVisibility = Visibility.Visible;
                    SelectAllBtnVisibility = Visibility.Visible;
                    DeSelectAllBtnVisibility = Visibility.Visible;
                }
        }

        /// <summary>
        /// Enables everything the study category needs, including the duration checkbox and date
        /// pickers that the log category also uses.
        /// </summary>
        internal void EnableStudyRelatedControls()
        {
            IsSpecifyDurationCheckBoxEnabled = true;
            IsProtectPersonalInfoCheckBoxEnabled = true;
            IsSelectAllButtonEnabled = true;
            IsDeSelectAllButtonEnabled = true;
            IsStudyListEnabled = true;
            this._startDate.IsEnabled = true;
            this._endDate.IsEnabled = true;
        }

        /// <summary>
        /// Also disables the duration and date controls, so callers use it only when logs are
        /// unchecked too.
        /// </summary>
        private void DisableStudyRelatedControls()
        {
            IsSpecifyDurationCheckBoxEnabled = false;
            IsProtectPersonalInfoCheckBoxEnabled = false;
            IsSelectAllButtonEnabled = false;
            IsDeSelectAllButtonEnabled = false;
            IsStudyListEnabled = false;

            this._startDate.IsEnabled = false;
            this._endDate.IsEnabled = false;
        }

        /// <summary>
        /// Enables just the duration checkbox and the two date pickers, the part of the study
        /// controls that log filtering needs.
        /// </summary>
        internal void EnableLogRelatedConstrols()
        {
            IsSpecifyDurationCheckBoxEnabled = true;
            this._startDate.IsEnabled = true;
            this._endDate.IsEnabled = true;
        }

        /// <summary>
        /// Turns off the shared duration and date controls; LogCheckState calls it only when
        /// studies are also unchecked.
        /// </summary>
        private void DisableLogRelatedConstrols()
        {
            IsSpecifyDurationCheckBoxEnabled = false;
            this._startDate.IsEnabled = false;
            this._endDate.IsEnabled = false;
        }

        #endregion Control Handlers

        #region Control Properties

        /// <summary>
        /// Enable flags below all start false from their backing fields and are set only through
        /// EnableControls, DisableControls and the study and log helpers, apart from the two lines
        /// in StudyCheckState that set the study list and protect checkbox directly.
        /// </summary>
        public bool IsSettingCheckBoxEnabled
        {
            get { return this._isSettingCheckBoxEnabled; }
            set
            {
                this._isSettingCheckBoxEnabled = value;
                base.OnPropertyChanged("IsSettingCheckBoxEnabled");
            }
        }

        public bool IsDataCheckBoxEnabled
        {
            get { return this._isDataCheckBoxEnabled; }
            set
            {
                this._isDataCheckBoxEnabled = value;
                base.OnPropertyChanged("IsDataCheckBoxEnabled");
            }
        }

        public bool IsLogCheckBoxEnabled
        {
            get { return this._isLogCheckBoxEnabled; }
            set
            {
                this._isLogCheckBoxEnabled = value;
                base.OnPropertyChanged("IsLogCheckBoxEnabled");
            }
        }

        public bool IsStudyCheckBoxEnabled
        {
            get { return this._isStudyCheckBoxEnabled; }
            set
            {
                this._isStudyCheckBoxEnabled = value;
                base.OnPropertyChanged("IsStudyCheckBoxEnabled");
            }
        }

        public bool IsSpecifyDurationCheckBoxEnabled
        {
            get { return this._isSpecifyDurationCheckBoxEnabled; }
            set
            {
                this._isSpecifyDurationCheckBoxEnabled = value;
                base.OnPropertyChanged("IsSpecifyDurationCheckBoxEnabled");
            }
        }

        public bool IsProtectPersonalInfoCheckBoxEnabled
        {
            get { return this._isProtectPersonalInfoCheckBoxEnabled; }
            set
            {
                this._isProtectPersonalInfoCheckBoxEnabled = value;
                base.OnPropertyChanged("IsProtectPersonalInfoCheckBoxEnabled");
            }
        }


        public bool IsStudyListEnabled
        {
            get { return this._isStudyListEnabled; }
            set
            {
                this._isStudyListEnabled = value;
                base.OnPropertyChanged("IsStudyListEnabled");
            }
        }

        public bool IsExecuteButtonEnabled
        {
            get { return this._isExecuteButtonEnabled; }
            set
            {
                this._isExecuteButtonEnabled = value;
                base.OnPropertyChanged("IsExecuteButtonEnabled");
            }
        }

        public bool IsCloseButtonEnabled
        {
            get { return this._isCloseButtonEnabled; }
            set
            {
                this._isCloseButtonEnabled = value;
                base.OnPropertyChanged("IsCloseButtonEnabled");
            }
        }

        public bool IsBrowseButtonEnabled
        {
            get { return this._isBrowseButtonEnabled; }
            set
            {
                this._isBrowseButtonEnabled = value;
                base.OnPropertyChanged("IsBrowseButtonEnabled");
            }
        }

        public bool IsSaveLocationEnabled
        {
            get { return this._isSaveLocationEnabled; }
            set
            {
                this._isSaveLocationEnabled = value;
                base.OnPropertyChanged("IsSaveLocationEnabled");
            }
        }

        /// <summary>
        /// Backed by _isSelectAllButton; the notification name still uses the full property name.
        /// </summary>
        public bool IsSelectAllButtonEnabled
        {
            get { return this._isSelectAllButton; }
            set
            {
                this._isSelectAllButton = value;
                base.OnPropertyChanged("IsSelectAllButtonEnabled");
            }
        }

        /// <summary>
        /// Backed by _isDeSelectAllButton.
        /// </summary>
        public bool IsDeSelectAllButtonEnabled
        {
            get { return this._isDeSelectAllButton; }
            set
            {
                this._isDeSelectAllButton = value;
                base.OnPropertyChanged("IsDeSelectAllButtonEnabled");
            }
        }

        #region Control Visibility

        /// <summary>
        /// Visibility properties are set once by ShowControls in the constructor and are not
        /// changed again in this class.
        /// </summary>
        public Visibility StudyCheckBoxVisibility
        {
            get { return this._studyCheckBoxVisibility; }
            set
            {
                this._studyCheckBoxVisibility = value;
                base.OnPropertyChanged("StudyCheckBoxVisibility");
            }
        }

        public Visibility StudyListTitleVisibility
        {
            get { return this._studyListTitleVisibility; }
            set
            {
                this._studyListTitleVisibility = value;
                base.OnPropertyChanged("StudyListTitleVisibility");
            }
        }

        public Visibility StudyListViewVisibility
        {
            get { return this._studyListViewVisibility; }
            set
            {
                this._studyListViewVisibility = value;
                base.OnPropertyChanged("StudyListViewVisibility");
            }
        }

        public Visibility ProtectPersonalInfoVisibility
        {
            get { return this._protectPersonalInfoVisibility; }
            set
            {
                this._protectPersonalInfoVisibility = value;
                base.OnPropertyChanged("ProtectPersonalInfoVisibility");
            }
        }

        public Visibility SelectAllBtnVisibility
        {
            get { return this._selectAllBtnVisibility; }
            set
            {
                this._selectAllBtnVisibility = value;
                base.OnPropertyChanged("SelectAllBtnVisibility");
            }
        }

        public Visibility DeSelectAllBtnVisibility
        {
            get { return this._deSelectAllBtnVisibility; }
            set
            {
                this._deSelectAllBtnVisibility = value;
                base.OnPropertyChanged("DeSelectAllBtnVisibility");
            }
        }

        #endregion Control Visibility

        #region Control backing objects

        /// <summary>
        /// Visibility backing fields start as Visibility.Visible, the enum's zero value.
        /// </summary>
        private Visibility _studyCheckBoxVisibility;

        private Visibility _studyListTitleVisibility;

        private Visibility _studyListViewVisibility;

        private Visibility _protectPersonalInfoVisibility;

        private Visibility _selectAllBtnVisibility;

        private Visibility _deSelectAllBtnVisibility;

        /// <summary>
        /// Enable backing fields start false until EnableControls runs in the constructor.
        /// </summary>
        private bool _isSettingCheckBoxEnabled;

        private bool _isDataCheckBoxEnabled;

        private bool _isLogCheckBoxEnabled;

        private bool _isStudyCheckBoxEnabled;

        private bool _isSpecifyDurationCheckBoxEnabled;

        private bool _isProtectPersonalInfoCheckBoxEnabled;

        private bool _isStudyListEnabled;

        private bool _isExecuteButtonEnabled;

        private bool _isCloseButtonEnabled;

        private bool _isBrowseButtonEnabled;

        private bool _isSaveLocationEnabled;

        private bool _isSelectAllButton;

        private bool _isDeSelectAllButton;

        #endregion Control backing objects

        #endregion Control Properties

        /// <summary>
        /// Recomputes the image size from scratch on each selection change: subtract the old total,
        /// zero it, clear the study file list, apply the change, then ask the model for a new size
        /// and add it. Example: three selected studies worth 3 MB, one added; 3 MB is removed and
        /// the recomputed size for four studies is added.
        /// </summary>
        private void DoMultipleChange(List<Study> addedItems, List<Study> removedItems)
        {
            int count = 0;
            this.ReduceOutputSize(_backupModel.ImageFileSize);
            _backupModel.ImageFileSize = 0;
            _backupModel.StudyFileList.Clear();
            // Added studies are appended before removed ones are taken out; Add does not check for
            // duplicates and Remove drops only the first match, so a study added twice still
            // appears once after a single removal.
            if (addedItems.Count > 0)
            {

                count = addedItems.Count;

                for (int i = 0; i < count; i++)
                {
                    SelectedStudy.Add(addedItems[i]);
                }

            }
            if (removedItems.Count > 0)
            {

                count = removedItems.Count;

                for (int i = 0; i < count; i++)
                {
                    SelectedStudy.Remove(removedItems[i]);
                }
            }
           
            // GetImageOutputSize runs after the selection is final, so the size covers exactly the
            // studies now in SelectedStudy.
            _backupModel.GetImageOutputSize();
                this.AddOutputSize(_backupModel.ImageFileSize);        
        }

        /// <summary>
        /// Copies only four model properties by exact name; any other notification from the model
        /// is ignored.
        /// </summary>
        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StudyListCollection")
            {
                this.StudyListCollection = _backupModel.StudyListCollection;
            }
            else if (e.PropertyName == "Value")
            {
                // Goes through this class's clamping setter, so a model value outside the current
                // Min and Max is stored at the nearest bound.
                this.Value = _backupModel.Value;
            }
            else if (e.PropertyName == "Min")
            {
                this.Min = _backupModel.Min;
            }
            else if (e.PropertyName == "Max")
            {
                this.Max = _backupModel.Max;
            }
        }

        /// <summary>
        /// Walks every LocalizeList entry and copies its value, font name, font size and max number
        /// into the fields for its key; unknown keys are skipped, keys that never appear leave
        /// empty strings, and a repeated key keeps the last entry.
        /// </summary>
        public void GetLocalizeValues()
        {
            // Fields are written directly, so no PropertyChanged is raised; calling this after the
            // view has bound would not refresh the screen.
            for (int i = 0; i < LocalizeDictionary.LocalizeList.Count; i++)
            {
                switch (LocalizeDictionary.LocalizeList[i].Key)
                {
                    case "Setting":
                        this._setting = LocalizeDictionary.LocalizeList[i].Value;
                        this._settingFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        // FontSize and MaxNumber are turned into strings with ToString, so the UI
                        // receives them as text.
                        this._settingFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._settingMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "BackupData":
                        this._backupData = LocalizeDictionary.LocalizeList[i].Value;
                        this._backupDataFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._backupDataFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._backupDataMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "BackupImage":
                        this._backupImage = LocalizeDictionary.LocalizeList[i].Value;
                        this._backupImageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._backupImageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._backupImageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "Browse":
                        this._browse = LocalizeDictionary.LocalizeList[i].Value;
                        this._browseFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._browseFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._browseMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "SaveLocation":
                        this._saveLocation = LocalizeDictionary.LocalizeList[i].Value;
                        this._saveLocationFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._saveLocationFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._saveLocationMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "BackupLog":
                        this._backupLog = LocalizeDictionary.LocalizeList[i].Value;
                        this._backupLogFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._backupLogFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._backupLogMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "SpecifyDuration":

                        this._specifyDuration = LocalizeDictionary.LocalizeList[i].Value;
                        this._specifyDurationFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._specifyDurationFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._specifyDurationMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "DeletePersonalInformation":
                        this._deleteInfo = LocalizeDictionary.LocalizeList[i].Value;
                        this._deleteInfoFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._deleteInfoFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._deleteInfoMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "Execute":

                        this._execute = LocalizeDictionary.LocalizeList[i].Value;
                        this._executeFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._executeFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._executeMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "StudyList":

                        this._studyList = LocalizeDictionary.LocalizeList[i].Value;
                        this._studyListFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._studyListFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._studyListMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    // Column header entries copy only value, font name and font size; any
                    // MaxNumber in the entry is ignored.
                    case "PatientNameHeader":
                        this._patientNameHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._patientNameHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._patientNameHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "PatientIDHeader":
                        this._patientIDHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._patientIDHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._patientIDHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "StudyDateHeader":
                        this._studyDateHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._studyDateHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._studyDateHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "StudyTimeHeader":
                        this._studyTimeHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._studyTimeHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._studyTimeHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "AccessionNoHeader":
                        this._accessionNoHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._accessionNoHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._accessionNoHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "ImageCountHeader":
                        this._imageCountHeader = LocalizeDictionary.LocalizeList[i].Value;
                        this._imageCountHeaderFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._imageCountHeaderFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        break;

                    case "OutputData":

                        this._outputData = LocalizeDictionary.LocalizeList[i].Value;
                        this._outputDataFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._outputDataFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._outputDataMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "Close":

                        this._close = LocalizeDictionary.LocalizeList[i].Value;
                        this._closeFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._closeFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._closeMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "TitleCaption":
                        this._titleCaption = LocalizeDictionary.LocalizeList[i].Value;
                        this._titleCaptionFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._titleCaptionFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._titleCaptionMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "SelectTypeMessage":

                        this._selectTypeMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._selectTypeMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._selectTypeMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._selectTypeMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "SaveLocationMessage":

                        this._saveLocationMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._saveLocationMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._saveLocationMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._saveLocationMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;


                    case "SelectStudyMessage":

                        this._selectStudyMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._selectStudyMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._selectStudyMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._selectStudyMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "MessageBoxTitle":

                        this._messageBoxTitle = LocalizeDictionary.LocalizeList[i].Value;
                        this._messageBoxTitleFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._messageBoxTitleFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._messageBoxTitleMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "BackupConfirmationMessage":

                        this._backupConfirmationMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._backupConfirmationMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._backupConfirmationMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._backupConfirmationMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;


                    case "InvalidPathMessage":

                        this._invalidPathMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._invalidPathMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._invalidPathMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._invalidPathMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "ReplaceStudyZipMessage":

                        this._replaceStudyZipMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._replaceStudyZipMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._replaceStudyZipMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._replaceStudyZipMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "LogFilesNotFoundMessage":

                        this._logFilesNotFoundMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._logFilesNotFoundMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._logFilesNotFoundMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._logFilesNotFoundMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "StudyAbortedMessage":

                        this._studyAbortedMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._studyAbortedMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._studyAbortedMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._studyAbortedMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "BackupCompletedMessage":
                        this._backupCompletedMessage = LocalizeDictionary.LocalizeList[i].Value;
                        this._backupCompletedMessageFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._backupCompletedMessageFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._backupCompletedMessageMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    case "SelectAll":
                        this._selectAll = LocalizeDictionary.LocalizeList[i].Value;
                        this._selectAllFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._selectAllFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._selectAllMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;

                    // The "ReleaseAll" key is the one that fills the deselect-all text, font and
                    // limit.
                    case "ReleaseAll":
                        this._deSelectAll = LocalizeDictionary.LocalizeList[i].Value;
                        this._deSelectAllFontName = LocalizeDictionary.LocalizeList[i].FontName;
                        this._deSelectAllFontSize = LocalizeDictionary.LocalizeList[i].FontSize.ToString();
                        this._deSelectAllMaxNumber = LocalizeDictionary.LocalizeList[i].MaxNumber.ToString();
                        break;
                }
            }
        }

      

    }

}
