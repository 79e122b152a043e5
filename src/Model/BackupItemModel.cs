/*
 * Backs up checked categories of files (settings, data and logs) and, for the Maintenance role,
 * selected studies with their database rows, into a work folder as zip archives. The constructor
 * loads the plugin and language XML, opens the database accessor, builds the view model and view,
 * and blocks in ShowDialog. InitializeReading fills the file lists from CSV files in folders
 * configured per role and type. Initialize then starts a BackgroundWorker whose DoWork copies each
 * checked category into a subfolder, zips it, and deletes the folder once the zip succeeds.
 * Progress is counted in Value, failures gather in FilesNotCopied and are shown on completion, and
 * the study part pauses the worker to ask the user through ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.IO;
using BackupTool.View;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Xml.Serialization;
using BackupTool.ViewModel;
using Ionic.Zip;
using System.Windows.Threading;


namespace BackupTool.Model
{
    /// <summary>
    /// One instance backs one dialog session; its file lists, size totals and counters are shared
    /// by the UI-thread methods and the worker, and stay on the object between runs.
    /// </summary>
    public class BackupItemModel
    {
        #region Initialization

        /// <summary>
        /// AddFiletoList reads the SettingFiles, DataFiles and LogFiles flags of this object to
        /// decide which list a found file joins; with more than one flag set, the file joins each
        /// matching list.
        /// </summary>
        private SetType setType = new SetType();
        /// <summary>
        /// Filled by ReadPatientTable and written as PATIENT_TBL.xml when data backup runs for a
        /// role other than Maintenance; until then it is an empty table.
        /// </summary>
        private DataTable PatientTable = new DataTable();
        /// <summary>
        /// Holds the PATIENT_TBL rows of the study being read in ReadStudyDBData and is overwritten
        /// for every study.
        /// </summary>
        private DataTable PatientDBTable = new DataTable();
        /// <summary>
        /// Entries are unique by source path, because AddFiletoList checks for an existing entry
        /// before adding.
        /// </summary>
        private List<FileInformation> _settingFileList = new List<FileInformation>();
        /// <summary>
        /// Unlike the settings list, this list and the data list take duplicates if the same file
        /// is reached twice.
        /// </summary>
        private List<FileInformation> _logFileList = new List<FileInformation>();
        private List<FileInformation> _dataFileList = new List<FileInformation>();
        /// <summary>
        /// GetImageOutputSize appends to this list for sizing, and ReadStudyDBData clears and
        /// rebuilds it before the images are copied.
        /// </summary>
        private List<StudyFileInformation> _studyFileList = new List<StudyFileInformation>();
        private ObservableCollection<Study> _studyList = new ObservableCollection<Study>();
        private List<Study> _selectedStudy = new List<Study>();

        /// <summary>
        /// Starting Max for the progress range; Initialize replaces it with the real step count
        /// before a run.
        /// </summary>
        private Int32 _maxCount = 100;
        /// <summary>
        /// Parent of the process's current directory; every config, plugin, data and CSV path in
        /// this class is built on it.
        /// </summary>
        private String _applicationRootPath = Path.GetFullPath("..");

        /// <summary>
        /// Set to the same root in InitializePathValue; the CSV paths and configured folder paths
        /// are joined onto it.
        /// </summary>
        private String _absolutePath = string.Empty;
        private String _password = string.Empty;
        private String _role = string.Empty;

        /// <summary>
        /// Source folders for the image types; each holds one subfolder per day, named yyyyMMdd,
        /// which GetStudyFilesInfo looks up with the study date.
        /// </summary>
        private string imagePath = string.Empty;
        private string autoProcPath = string.Empty;
        private string displayPath = string.Empty;
        private string headerPath = string.Empty;
        private string pastImagePath = string.Empty;

        /// <summary>
        /// Full paths gathered by GetHippaFiles; the list is cleared each time a CSV line naming
        /// Hippa is read, so only the last gathering is added.
        /// </summary>
        List<string> HippaFileNames = new List<string>();
        /// <summary>
        /// One "path-message" entry per failure. Initialize clears it, and the completion handler
        /// joins the entries with new lines and shows them in one message.
        /// </summary>
        List<string> FilesNotCopied = new List<string>();


 

        /* VS98 #530 - START */
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passed as the flag argument to ReadDB for the procedure-step and series tables, and to
        /// DBToPatientXML for the study patient file.
        /// </summary>
        public bool PersonalInfoCheckState
        {
            get { return _personalInfoCheckState; }
            set { _personalInfoCheckState = value; }
        }
        /* VS98 #530 - END */
        public bool DurationCheckState
        {
            get { return _durationCheckState; }
            set { _durationCheckState = value; }
        }
        /// <summary>
        /// When set, the Maintenance role copies DataFileList, and any other role writes the
        /// patient table instead.
        /// </summary>
        public bool DataCheckState
        {
            get { return _dataCheckState; }
            set { _dataCheckState = value; }
        }
        /// <summary>
        /// Image backup runs only when this is set, the role is Maintenance and StudyFileList is
        /// not empty.
        /// </summary>
        public bool ImageCheckState
        {
            get { return _imageCheckState; }
            set { _imageCheckState = value; }
        }
        /// <summary>
        /// Besides choosing the log section in DoWork, this also turns on the date filter for CSV
        /// folder entries while SetType.LogFiles is set.
        /// </summary>
        public bool LogCheckState
        {
            get { return _logCheckState; }
            set { _logCheckState = value; }
        }
        public bool SettingCheckState
        {
            get { return _settingCheckState; }
            set { _settingCheckState = value; }
        }

        /// <summary>
        /// The setter raises PropertyChanged so that a binding sees a replaced collection; the
        /// Populate methods replace the whole collection.
        /// </summary>
        public ObservableCollection<Study> StudyListCollection
        {
            get { return _studyList; }
            set { _studyList = value; OnPropertyChanged("StudyListCollection"); }
        }
        /// <summary>
        /// The studies that GetImageOutputSize and ReadStudyDBData look up.
        /// </summary>
        public List<Study> SelectedStudy
        {
            get { return _selectedStudy; }
            set { _selectedStudy = value; }
        }
        public List<FileInformation> LogFileList
        {
            get { return _logFileList; }
            set { _logFileList = value; }
        }
        public List<FileInformation> DataFileList
        {
            get { return _dataFileList; }
            set { _dataFileList = value; }
        }

        public List<FileInformation> SettingFileList
        {
            get { return _settingFileList; }
            set { _settingFileList = value; }
        }
        public List<StudyFileInformation> StudyFileList
        {
            get { return _studyFileList; }
            set { _studyFileList = value; }
        }

        /// <summary>
        /// Byte totals that AddFiletoList adds to through the backing fields, one file length at a
        /// time.
        /// </summary>
        public double LogFileSize
        {
            get { return logFileSize; }
            set { logFileSize = value; }
        }
        public double DataFileSize
        {
            get { return dataFileSize; }
            set { dataFileSize = value; }
        }
        public double SettingFileSize
        {
            get { return settingFileSize; }
            set { settingFileSize = value; }
        }

        /// <summary>
        /// GetStudyFilesInfo adds every found image file length here, and GetImageOutputSize resets
        /// it before counting.
        /// </summary>
        public double ImageFileSize
        {
            get { return imageFileSize; }
            set { imageFileSize = value; }
        }

        /// <summary>
        /// Guards IncrementProgressBackgroundWorker against a second run and is cleared in the
        /// completion handler; the setter raises no PropertyChanged.
        /// </summary>
        public bool IsInProgress
        {
            get { return _isInProgress; }
            set
            {
                _isInProgress = value;
            }
        }
        public bool IsNotInProgress
        {
            get { return !IsInProgress; }
        }

        /// <summary>
        /// Progress count. Each handled file adds 1 and each of the four DoWork sections adds 5,
        /// which matches the "+ 20" in the Max set by Initialize.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }
        public int Min
        {
            get { return _min; }
            set { _min = value; OnPropertyChanged("Min"); }
        }
        public int Max
        {
            get { return _max; }
            set { _max = value; OnPropertyChanged("Max"); }
        }

        /// <summary>
        /// Compared exactly with "User" and "Maintenance" in this class, but case-insensitively
        /// with the configured folder roles in InitializeReading.
        /// </summary>
        public String Role
        {
            get { return _role; }
            set { _role = value; }
        }
        public String Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public BackupItemView MainWindow
        {
            get { return _mainWindow; }
            set { _mainWindow = value; }
        }
        public SetType SetType
        {
            get { return setType; }
            set { setType = value; }
        }

        /// <summary>
        /// Null if the settings XML could not be read. WorkFolder is the backup destination root,
        /// and TargetFileListFolders lists the CSV folders per role and type.
        /// </summary>
        public BackupToolDomainExtenderSetting DeserializedObject
        {
            get { return deserializedObject; }
            set { deserializedObject = value; }
        }

        public BackupDomainExtenderViewModel ItemViewViewModel
        {
            get { return itemViewViewModel; }
            set { itemViewViewModel = value; }
        }

        /// <summary>
        /// Does the whole setup and then blocks in ShowDialog until the dialog closes. An
        /// exception during setup, such as a missing settings file, is shown in a message.
        /// </summary>
        public BackupItemModel(string role)
        {
            try
            {
                Role = role; //added to recognize user
                // Progress values are set before any listener can subscribe, so OnPropertyChanged
                // finds no handlers here.
                Value = 0;
                Max = _maxCount;
                Min = 0;
                // Has to run before InitializePathValue, which writes
                // DeserializedObject.WorkFolder. If the XML failed to load, that write throws into
                // the catch below and the dialog is not shown.
                DeSerializeBackupSettingsXML();           
                InitializePathValue();                
                // All later queries and XML writes go through this accessor, which is built on the
                // same root path.
                _accessDB = new DBAccessor(_applicationRootPath);
                // Throws if either language or platform file is missing; the catch below reports
                // it and the view is not created.
                LocalizeDictionary localDictionary = LoadSetting();              
                // The view model gets this model and the localized strings; the message texts and
                // date pickers this class reads come from it.
                ItemViewViewModel = new BackupDomainExtenderViewModel(this, localDictionary);               
                BackupView = new BackupItemView();
                BackupView.DataContext = ItemViewViewModel;
                // ShowDialog returns only when the dialog closes, so this constructor does not
                // return while the dialog is open.
                BackupView.ShowDialog();
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// On any failure, such as a missing or malformed file, the exception is swallowed and
        /// DeserializedObject stays null.
        /// </summary>
        private void DeSerializeBackupSettingsXML()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BackupToolDomainExtenderSetting));
                // FileMode.Open throws when the file is missing; the empty catch below swallows
                // that.
                using (FileStream fs = new FileStream(_applicationRootPath + "\\Bin\\Platform\\Applications\\Plugins\\DomainExtenders\\BackupDomainExtender\\BackupToolDomainExtenderSetting.xml", FileMode.Open))
                {
                    DeserializedObject = (BackupToolDomainExtenderSetting)serializer.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
            }

        }
        private void InitializePathValue()
        {

            // Cleared at start-up so no backup can begin until a destination is set; Initialize
            // checks Directory.Exists, which is false for an empty string.
            DeserializedObject.WorkFolder = string.Empty;
            _absolutePath = _applicationRootPath;
            imagePath = _absolutePath + "\\Data\\Image";
            autoProcPath = _absolutePath + "\\Data\\Autoproc";
            displayPath = _absolutePath + "\\Data\\Display";
            headerPath = _absolutePath + "\\Data\\Header";
            pastImagePath = _absolutePath + "\\Data\\PastImage";
        }
        /// <summary>
        /// Reads the locale from the platform settings, then loads the dictionary from a language
        /// folder named after that locale. Neither read is caught here, so failures reach the
        /// constructor's catch.
        /// </summary>
        private LocalizeDictionary LoadSetting()
        {
            PlatformSetting platformSetting;
            LocalizeDictionary localizeDictionary;
            XmlSerializer serializer = new XmlSerializer(typeof(PlatformSetting));
            using (TextReader reader = new StreamReader(_applicationRootPath + "\\Config\\System\\Platform\\System\\Platform\\PlatformSetting.xml"))
            {
                platformSetting = (PlatformSetting)serializer.Deserialize(reader);
            }
            String filePath = _applicationRootPath + "\\Config\\System\\Platform\\System\\Language\\" + platformSetting.Locale + "\\BackupDomainExtender.xml";
            using (FileStream fs = new FileStream(filePath, FileMode.Open))
            {
                XmlSerializer localizedSerializer = new XmlSerializer(typeof(LocalizeDictionary));
                localizeDictionary = (LocalizeDictionary)localizedSerializer.Deserialize(fs);
            }
            return localizeDictionary;
        }
        /// <summary>
        /// Writes one archive holding either a single file or a directory under its own name. It
        /// returns 0 on success and -1 on any failure, which is recorded in FilesNotCopied; the
        /// callers keep the copied folder then.
        /// </summary>
        private long CompressFileToZip(string zipfilepath, string file)
        {
            try
            {
                //zip file,zip file path contain zip file
                using (ZipFile zip = new ZipFile())
                {
                    // When the path is neither a file nor a folder, an empty archive is still
                    // saved and 0 is returned.
                    if (File.Exists(file))
                    {
                        zip.AddFile(file);
                    }
                    else if (Directory.Exists(file))
                    {
                        // The second argument names the folder inside the archive, so the zip root
                        // holds one folder with the source folder's own name, for example
                        // SettingFiles.
                        zip.AddDirectory(file, Path.GetFileName(file));
                    }
                    //zipfilepath comtains zip file name in full path
                    zip.Save(zipfilepath);
                    // Returning inside the using block still runs Dispose after Save has finished.
                    return 0;
                }

            }
            catch (Exception ex)
            {
                // On failure the source folder is kept, because the callers delete it only when
                // the result is 0.
                FilesNotCopied.Add(zipfilepath + "-" + ex.Message);
                return -1;
            }


        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null stays null, and string concatenation then gives an empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        #endregion

        #region gTUV SYSLH#402

        /// <summary>
        /// Called when Backup is pressed.        
        /// </summary>
        internal void Initialize()
        {
            Reset();
            FilesNotCopied.Clear();

            try
            {
                // Directory.Exists is false for an empty or malformed path, which gets the message.
                if (Directory.Exists(DeserializedObject.WorkFolder))
                {
                    // With no category checked, nothing starts and no message is shown.
                    if ((SettingCheckState == true) || (DataCheckState == true) || (LogCheckState == true) || (ImageCheckState == true))
                    {
                        // Example: 3 setting, 10 data and 2 log files with 5 image files gives Max
                        // = 3 + 10 + 2 + 5 + 20 = 40. imageFileCount is the total from the last
                        // GetImageOutputSize.
                        Max = SettingFileList.Count + DataFileList.Count + LogFileList.Count + imageFileCount + 20; /* VS98 #527 */
                        IncrementProgressBackgroundWorker();
                    }
                }
                else
                {
                    // The message is also shown when WorkFolder is empty, the state left by
                    // InitializePathValue; progress is reset and controls are re-enabled, since no
                    // worker will do it.
                    MessageBox.Show(ItemViewViewModel.InvalidPathMessage, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OK);
                    Reset();
                    EnableControlsAfterCompletion();
                }
            }
            catch { }
        }

        /// <summary>
        /// Counts the image files and bytes of the selected studies before a run, so that
        /// Initialize can size Max. An exception stops the loop silently, leaving the partial
        /// totals.
        /// </summary>
        internal void GetImageOutputSize()
        {
            imageFileCount = 0;
            imageFileSize = 0.0;
            List<int> ExpImageList = new List<int>();
            DataTable ExpImageDt = new DataTable();
            try
            {
                foreach (var item in SelectedStudy)
                {
                    // The start date formatted as yyyyMMdd names the day subfolder that
                    // GetStudyFilesInfo searches.
                    string sDate = string.Format("{0:yyyyMMdd}", item.PpsStartDate);
                    StudyFileInformation StudyInfo = new StudyFileInformation(item.StudyInstanceUID, sDate);
                    // Selects the exposure rows of every series that belongs to this procedure
                    // step.
                    string featchImgInfo = "SELECT * FROM EXPOSE_IMAGE_INFO_TBL WHERE PERFORMED_SERIES_SQ_LID IN (SELECT PERFORMED_SERIES_SQ_LID FROM PERFORMED_SERIES_SQ_TBL WHERE PERFORMED_PS_LID = " + item.PerformedPsLID + " )";
                    // The returned table is discarded here; only ExpImageList is used, and
                    // GetStudyFilesInfo takes each number in it as a file base name.
                    ExpImageDt = _accessDB.ReadDB(featchImgInfo, "EXPOSE_IMAGE_INFO_TBL", false, "EXPOSE_IMAGE_INFO_LID", out ExpImageList);
                    StudyInfo = GetStudyFilesInfo(ExpImageList, sDate, StudyInfo);
                    StudyFileList.Add(StudyInfo);
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Copies each file into the destination folder under its own name. Value grows only when a
        /// copy succeeds; missing files and errors are recorded, and the loop carries on with the
        /// next file.
        /// </summary>
        private void ImageFileCopy(List<FileInfo> FileName, string destinationPath)
        {
            string destination;

            foreach (var file in FileName)
            {
                try
                {
                    destination = destinationPath + "\\" + file.Name;

                    // The FileInfo objects were created and measured in GetStudyFilesInfo, and
                    // FileInfo caches its state, so this reflects that scan; a file removed since
                    // then fails in CopyTo and is caught below.
                    if (file.Exists)
                    {
                        // CopyTo does not overwrite; BackupImage recreates each study folder empty
                        // before copying, so collisions only come from equal names within one run.
                        file.CopyTo(destination);
                        Value += 1;
                    }
                    else
                    {
                        FilesNotCopied.Add(file.FullName + "-FileNotFound");
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    FilesNotCopied.Add(file.FullName + "-" + ex.Message);
                }
            }
        }

        private bool ValidateDirectory(string dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a StudyInfo folder with patient and per-study XML, plus one folder per study
        /// holding table XML and images sorted by type and date. Each study folder is zipped
        /// separately, and StudyInfo is zipped last.
        /// </summary>
        private void BackupImage(BackgroundWorker worker)
        {
            imageFileCount = 0;
            _reportProgress = false;
            string studyPath = string.Empty;
            string studyStartSubfolderPath = string.Empty;
            string autoProcSubfolderPath = string.Empty;
            string displaySubfolderPath = string.Empty;
            string headerSubfolderPath = string.Empty;
            string pastImageSubfolderPath = string.Empty;
            string studyIDPath = string.Empty;
            string backupFolderPath = DeserializedObject.WorkFolder;
            studyPath = backupFolderPath + "\\StudyInfo";
            // Reset before the handshake so that a cancel from an earlier run does not carry over.
            _studyAbortedFlag = false;
            if (ValidateDirectory(studyPath))
            {
                Directory.Delete(studyPath, true);
            }
            // Handshake with the UI: ReportProgress raises ProgressChanged on the thread that
            // started the worker, and this thread spins until the handler has set _reportProgress.
            // A cancel returns here, before any study folder is touched.
            if (File.Exists(studyPath + ".zip"))
            {
                worker.ReportProgress(5);
                while (!_reportProgress)
                {
                    System.Threading.Thread.SpinWait(1);
                }
                if (_studyAbortedFlag)//VS98 #527 
                    return;
            }
            // A stale unzipped StudyInfo folder was removed above, so the patient and study XML
            // start from an empty folder.
            Directory.CreateDirectory(studyPath);

            // Rebuilds StudyFileList and PatientDBFilteredTable; both the patient XML below and
            // the study loop depend on it running first.
            ReadStudyDBData();
            _accessDB.DBToPatientXML(PatientDBFilteredTable, "PATIENT_TBL", studyPath + "\\PATIENT_TBL.xml", PersonalInfoCheckState);/* VS98 #530 */

            foreach (var item in StudyFileList)
            {
                studyIDPath = backupFolderPath + "\\" + item.StudyID;
                // The folder is deleted and recreated so that ImageFileCopy, which does not
                // overwrite, starts empty.
                if (ValidateDirectory(studyIDPath))
                {
                    Directory.Delete(studyIDPath, true);
                }
                Directory.CreateDirectory(studyIDPath);
                //Write study related DB to XML
                _accessDB.DBToXML(item.PerformedProcedureStepTable, "PERFORMED_PROCEDURE_STEP_TBL",
                    backupFolderPath + "\\" + item.PerformedProcedureStepTableFileName);
                // The same procedure-step rows are written a second time into StudyInfo, under
                // another table name and named after the study.
                _accessDB.DBToXML(item.PerformedProcedureStepTable, "PERFORMED_PROCEDURE_STEP_TBL_TEMP",
                    studyPath + "\\" + item.StudyID + ".xml");

                // The table file names were built in ReadStudyDBData as the StudyInstanceUID plus
                // a table file, so each lands in a subfolder of the work folder named by that UID.
                _accessDB.DBToXML(item.PerformedSeriesSequenceTable, "PERFORMED_SERIES_SQ_TBL",
                    backupFolderPath + "\\" + item.PerformedSeriesSequenceTableFileName);
                _accessDB.DBToXML(item.PerformedCodeSequenceTable, "PERFORMED_CODE_SQ_TBL",
                    backupFolderPath + "\\" + item.PerformedCodeSequenceTableFileName);
                _accessDB.DBToXML(item.ExposeImageInfoTable, "EXPSOSE_IMAGE_INFO_TBL",
                    backupFolderPath + "\\" + item.ExposeImageInfoTableFileName);
                _accessDB.DBToXML(item.ExposureKeyTable, "EXPOSURE_KEY_TBL",
                    backupFolderPath + "\\" + item.ExposureKeyTableFileName);

                //Create sub directory to paste images
                studyStartSubfolderPath = studyIDPath + "\\Image" + "\\" + item.PPSStartDate;
                // Each type folder gets a day subfolder even when the study has no files of that
                // type, so every study archive has the same layout.
                Directory.CreateDirectory(studyStartSubfolderPath);
                autoProcSubfolderPath = studyIDPath + "\\AutoProc" + "\\" + item.PPSStartDate;
                Directory.CreateDirectory(autoProcSubfolderPath);

                displaySubfolderPath = studyIDPath + "\\Display" + "\\" + item.PPSStartDate;
                Directory.CreateDirectory(displaySubfolderPath);
                headerSubfolderPath = studyIDPath + "\\Header" + "\\" + item.PPSStartDate;
                Directory.CreateDirectory(headerSubfolderPath);
                pastImageSubfolderPath = studyIDPath + "\\PastImage" + "\\" + item.PPSStartDate;
                Directory.CreateDirectory(pastImageSubfolderPath);

                //Copy the files
                ImageFileCopy(item.ImgFileName, studyStartSubfolderPath);
                // The .img and .cimg files share the Image folder; they differ only by extension,
                // so they do not collide.
                ImageFileCopy(item.CimgFileName, studyStartSubfolderPath);
                ImageFileCopy(item.IatFileName, autoProcSubfolderPath);
                ImageFileCopy(item.IdmFileName, displaySubfolderPath);
                ImageFileCopy(item.ThumbFileName, displaySubfolderPath);
                ImageFileCopy(item.IhdFileName, headerSubfolderPath);
                ImageFileCopy(item.IrmFileName, pastImageSubfolderPath);
                ImageFileCopy(item.IrsFileName, pastImageSubfolderPath);

                //Zip the study folder
                //Delete the study folder.
                if (CompressFileToZip(studyIDPath + ".zip", studyIDPath) == 0)
                    Directory.Delete(studyIDPath, true);
            }
            // Zipped only after all the studies, because each study adds its XML to this folder.
            //Delete the study folder.
            if (CompressFileToZip(studyPath + ".zip", studyPath) == 0)
                Directory.Delete(studyPath, true);
        }

        /// <summary>
        /// For each selected study, reads five related tables plus the patient rows, keeps them in
        /// a StudyFileInformation with their target file names, and merges the patients without
        /// duplicates. An exception ends the loop silently, and StudyFileList keeps the studies
        /// done so far.
        /// </summary>
        private void ReadStudyDBData()
        {
            List<int> ExpImageList;
            DataTable PerformedProcedureStepTable = new DataTable();
            DataTable PerformedSeriesSequenceTable = new DataTable();
            DataTable PerformedCodeSequenceTable = new DataTable();
            DataTable ExposeImageInfoTable = new DataTable();
            DataTable ExposureKeyTable = new DataTable();


            // Starts with no columns; the first imported patient row clones the schema below.
            PatientDBFilteredTable = new DataTable();

            try
            {

                // Cleared so that entries from GetImageOutputSize or an earlier run are not
                // doubled.
                StudyFileList.Clear();

                foreach (var item in SelectedStudy)
                {
                    string ppsStartDate = string.Format("{0:yyyyMMdd}", item.PpsStartDate);
                    StudyFileInformation StudyInfo = new StudyFileInformation(item.StudyInstanceUID, ppsStartDate);

                    //Reading PerformedProceduralStep
                    string PerformedProceduralStep = "SELECT * FROM PERFORMED_PROCEDURE_STEP_TBL WHERE STUDY_INSTANCE_UID = '" +
                                                    EscapeSqlLiteral(item.StudyInstanceUID) + "'";
                    // Only this table and the series table pass PersonalInfoCheckState to ReadDB;
                    // the other three always pass false.
                    if (PersonalInfoCheckState == true)
                        PerformedProcedureStepTable = _accessDB.ReadDB(PerformedProceduralStep, "PERFORMED_PROCEDURE_STEP_TBL", true);
                    else
                        PerformedProcedureStepTable = _accessDB.ReadDB(PerformedProceduralStep, "PERFORMED_PROCEDURE_STEP_TBL", false);

                    StudyInfo.PerformedProcedureStepTable = PerformedProcedureStepTable;
                    StudyInfo.PerformedProcedureStepTableFileName = item.StudyInstanceUID + @"\PERFORMED_PROCEDURE_STEP_TBL.xml";
                    //Reading PerformedSeriesSequence
                    string PerformedSeriesSequence =
                         "SELECT * FROM PERFORMED_SERIES_SQ_TBL WHERE PERFORMED_SERIES_SQ_TBL.PERFORMED_PS_LID = " + item.PerformedPsLID;
                    if (PersonalInfoCheckState == true)
                        PerformedSeriesSequenceTable = _accessDB.ReadDB(PerformedSeriesSequence, "PERFORMED_SERIES_SQ_TBL", true);
                    else
                        PerformedSeriesSequenceTable = _accessDB.ReadDB(PerformedSeriesSequence, "PERFORMED_SERIES_SQ_TBL", false);

                    StudyInfo.PerformedSeriesSequenceTable = PerformedSeriesSequenceTable;
                    StudyInfo.PerformedSeriesSequenceTableFileName = item.StudyInstanceUID + @"\PERFORMED_SERIES_SQ_TBL.xml";
                    //Reading PerformedCodeSequence
                    string PerformedCodeSequence =
                        "SELECT * FROM PERFORMED_CODE_SQ_TBL WHERE PERFORMED_CODE_SQ_TBL.PERFORMED_PS_LID = " + item.PerformedPsLID;

                    // Code sequence rows are read with the flag off, whatever the personal-info
                    // setting.
                    PerformedCodeSequenceTable = _accessDB.ReadDB(PerformedCodeSequence, "PERFORMED_CODE_SQ_TBL", false);

                    StudyInfo.PerformedCodeSequenceTable = PerformedCodeSequenceTable;
                    StudyInfo.PerformedCodeSequenceTableFileName = item.StudyInstanceUID + @"\PERFORMED_CODE_SQ_TBL.xml";
                    //Reading ExposeImageInfo
                    string ExposeImageInfo = "SELECT * FROM EXPOSE_IMAGE_INFO_TBL WHERE PERFORMED_SERIES_SQ_LID IN (SELECT PERFORMED_SERIES_SQ_LID FROM PERFORMED_SERIES_SQ_TBL WHERE PERFORMED_PS_LID = " + item.PerformedPsLID + " )";

                    // The out list carries the image ids that GetStudyFilesInfo turns into file
                    // names below.
                    ExposeImageInfoTable = _accessDB.ReadDB(ExposeImageInfo, "EXPOSE_IMAGE_INFO_TBL", false,
                        "EXPOSE_IMAGE_INFO_LID", out ExpImageList);

                    StudyInfo.ExposeImageInfoTable = ExposeImageInfoTable;
                    StudyInfo.ExposeImageInfoTableFileName = item.StudyInstanceUID + @"\EXPOSE_IMAGE_INFO_TBL.xml";
                    //Reading Exposure Key
                    string ExposeKey = "SELECT * FROM EXPOSURE_KEY_TBL WHERE PERFORMED_CODE_SQ_LID IN (SELECT PERFORMED_CODE_SQ_LID FROM PERFORMED_CODE_SQ_TBL WHERE PERFORMED_PS_LID = " + item.PerformedPsLID + " )";

                    ExposureKeyTable = _accessDB.ReadDB(ExposeKey, "EXPOSURE_KEY_TBL", false);

                    StudyInfo.ExposureKeyTable = ExposureKeyTable;
                    StudyInfo.ExposureKeyTableFileName = item.StudyInstanceUID + @"\EXPOSURE_KEY_TBL.xml";

                    string PatientTableInfo = "SELECT * FROM PATIENT_TBL WHERE PATIENT_ID = '" + EscapeSqlLiteral(item.PatientID) + "'";
                    PatientDBTable = _accessDB.ReadDB(PatientTableInfo, "PATIENT_TBL", false);

                    // Merges patients across studies. Example: two studies of the same patient;
                    // the first finds the table empty, clones the schema and imports the row, and
                    // the second finds its PATIENT_LID with Select and is skipped.
                    foreach (DataRow dbr in PatientDBTable.Rows)
                    {
                        if (PatientDBFilteredTable.Rows.Count > 0)
                        {
                            // The LID value is put into the filter expression as it is, so it is
                            // compared as a number.
                            DataRow[] drCheckDuplicate = PatientDBFilteredTable.Select("PATIENT_LID =" + dbr["PATIENT_LID"]);
                            if (drCheckDuplicate.Count() == 0)
                            {
                                PatientDBFilteredTable.ImportRow(dbr);
                            }

                        }
                        else
                        {
                            PatientDBFilteredTable = PatientDBTable.Clone();
                            PatientDBFilteredTable.ImportRow(dbr);
                        }
                    }

                    // Also adds to ImageFileSize and imageFileCount while collecting the files.
                    StudyInfo = GetStudyFilesInfo(ExpImageList, ppsStartDate, StudyInfo);
                    StudyFileList.Add(StudyInfo);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For each image id, looks in the day subfolder of five type folders for up to eight
        /// extensions. Every file found adds its FileInfo to the matching list, its length to
        /// ImageFileSize, and 1 to imageFileCount. Example: id 42 with .img and .thumb present adds
        /// two files. Returns the same object it was given.
        /// </summary>
        private StudyFileInformation GetStudyFilesInfo(List<int> ExpImgID, string ppsStartDate, StudyFileInformation StudyInfo)
        {

            foreach (int imgID in ExpImgID)
            {
                //Checking whether the folder exists
                string folder = imagePath + "\\" + ppsStartDate;
                // When the day folder is missing, the file checks for that type are skipped.
                if (Directory.Exists(folder))
                {
                    
                    //Reading .img & .cimg file of the Image type
                    string imgFile = imagePath + "\\" + ppsStartDate + "\\" + imgID + ".img";
                    if (File.Exists(imgFile))
                    {
                        FileInfo imgFileInfo = new FileInfo(imgFile);
                        ImageFileSize += imgFileInfo.Length;
                        StudyInfo.ImgFileName.Add(imgFileInfo);
                        imageFileCount++;
                    }
                    string cimgFile = imagePath + "\\" + ppsStartDate + "\\" + imgID + ".cimg";
                    if (File.Exists(cimgFile))
                    {
                        FileInfo cimgFileInfo = new FileInfo(cimgFile);
                        ImageFileSize += cimgFileInfo.Length;
                        StudyInfo.CimgFileName.Add(cimgFileInfo);
                        imageFileCount++;
                    }
                }

                //Checking whether the AutoProc folder exists
                string autoProcFolder = autoProcPath + "\\" + ppsStartDate;
                if (Directory.Exists(autoProcFolder))
                {
                    //Reading .iat file of AutoProc type
                    string iatFile = autoProcPath + "\\" + ppsStartDate + "\\" + imgID + ".iat";
                    if (File.Exists(iatFile))
                    {
                        FileInfo iatFileInfo = new FileInfo(iatFile);
                        ImageFileSize += iatFileInfo.Length;
                        StudyInfo.IatFileName.Add(iatFileInfo);
                        imageFileCount++;
                    }
                }

                //Checking whether the Display folder exists
                string displayFolder = displayPath + "\\" + ppsStartDate;
                if (Directory.Exists(displayFolder))
                {
                    //Reading .idm file of Display type
                    string idmFile = displayPath + "\\" + ppsStartDate + "\\" + imgID + ".idm";
                    if (File.Exists(idmFile))
                    {
                        FileInfo idmFileInfo = new FileInfo(idmFile);
                        ImageFileSize += idmFileInfo.Length;
                        StudyInfo.IdmFileName.Add(idmFileInfo);
                        imageFileCount++;
                    }

                    //Reading .thumb file of Thumb Display type
                    string thumbFile = displayPath + "\\" + ppsStartDate + "\\" + imgID + ".thumb";
                    if (File.Exists(thumbFile))
                    {
                        FileInfo thumbFileInfo = new FileInfo(thumbFile);
                        ImageFileSize += thumbFileInfo.Length;
                        StudyInfo.ThumbFileName.Add(thumbFileInfo);
                        imageFileCount++;
                    }
                }


                //Checking whether the header folder exists
                string headerFolder = headerPath + "\\" + ppsStartDate;
                if (Directory.Exists(headerFolder))
                {
                    // Reading .ihd file of Header type
                    string ihdFile = headerPath + "\\" + ppsStartDate + "\\" + imgID + ".ihd";
                    if (File.Exists(ihdFile))
                    {
                        FileInfo ihdFileInfo = new FileInfo(ihdFile);
                        ImageFileSize += ihdFileInfo.Length;
                        StudyInfo.IhdFileName.Add(ihdFileInfo);
                        imageFileCount++;
                    }
                }

                //Checking whether the pastImage folder exists
                string pastImageFolder = pastImagePath + "\\" + ppsStartDate;
                if (Directory.Exists(pastImageFolder))
                {
                    //Reading .irm file of Comparison type
                    string irmFile = pastImagePath + "\\" + ppsStartDate + "\\" + imgID + ".irm";
                    if (File.Exists(irmFile))
                    {
                        FileInfo irmFileInfo = new FileInfo(irmFile);
                        ImageFileSize += irmFileInfo.Length;
                        StudyInfo.IrmFileName.Add(irmFileInfo);
                        imageFileCount++;
                    }

                    // Reading .irs file of RefSlt type
                    string irsFile = pastImagePath + "\\" + ppsStartDate + "\\" + imgID + ".irs";
                    if (File.Exists(irsFile))
                    {
                        FileInfo irsFileInfo = new FileInfo(irsFile);
                        ImageFileSize += irsFileInfo.Length;
                        StudyInfo.IrsFileName.Add(irsFileInfo);
                        imageFileCount++;
                    }
                }
            }
            return StudyInfo;
        }
        /// <summary>
        /// Same handshake as in BackupImage, with a 5-second sleep first. Returns true only when
        /// the user cancelled, and false when no StudyInfo.zip exists. It must run on the worker
        /// thread: the handler that ends the wait runs on the thread that started the worker.
        /// </summary>
        private bool IsStudyBackupExists(BackgroundWorker worker)
        {
            string studyPath = string.Empty;
            string backupFolderPath = DeserializedObject.WorkFolder;
            _reportProgress = false;
            _studyAbortedFlag = false;
            studyPath = backupFolderPath + "\\StudyInfo";
            if (File.Exists(studyPath + ".zip"))
            {
                worker.ReportProgress(5);
                System.Threading.Thread.Sleep(5000);
                while (!_reportProgress)
                {
                    System.Threading.Thread.SpinWait(1);
                }

            }
            return _studyAbortedFlag;

        }

        internal void PopulateImages()
        {
            string SelectQuery = "";
            // The User role gets no study list; the list is left as it is.
            if (Role != "User")
            {
                // The old collection is emptied before being replaced, so anything still holding
                // it sees no items.
                StudyListCollection.Clear();
                SelectQuery = "Select STUDY_INSTANCE_UID, PERFORMED_PS_LID, PPS_START_DATE, PATIENT_ID, PATIENT_NAME_SINGLE, PATIENT_NAME_IDEO, PATIENT_NAME_PHONO, STUDY_DATE, STUDY_TIME, ACCESSION_NO, READED_IMAGE_COUNT ";
                SelectQuery += "FROM PERFORMED_PROCEDURE_STEP_TBL WHERE STUDY_INSTANCE_UID IS NOT NULL";
                // Lists every procedure step that has a study UID, with no date limit.
                StudyListCollection = _accessDB.GetStudyList(SelectQuery);

            }
        }
        internal void PopulateImagesWithFilter()
        {
            string SelectQuery = "";
            if (Role != "User")
            {
                // Time is stripped from both dates; with >= and <= the query includes both end
                // days.
                startDate = ItemViewViewModel.StartDate.Date;
                endDate = ItemViewViewModel.EndDate.Date;
                SelectQuery = "Select STUDY_INSTANCE_UID, PERFORMED_PS_LID, PPS_START_DATE, PATIENT_ID, PATIENT_NAME_SINGLE, PATIENT_NAME_IDEO, PATIENT_NAME_PHONO, STUDY_DATE, STUDY_TIME, ACCESSION_NO, READED_IMAGE_COUNT ";
                // The dates go between # delimiters, which is the Access/Jet date literal syntax.
                SelectQuery += "FROM PERFORMED_PROCEDURE_STEP_TBL WHERE STUDY_INSTANCE_UID IS NOT NULL AND ( STUDY_DATE >= #" + startDate + "# AND  STUDY_DATE <= #" + endDate + "# ) ";
                StudyListCollection = _accessDB.GetStudyList(SelectQuery);
            }
        }
        
        internal void ClearImages()
        {
            if (Role != "User")
            {
                // Empties the collection in place, without raising the property change.
                StudyListCollection.Clear();
            }
        }

        #endregion

        #region Background worker

        public void IncrementProgressBackgroundWorker()
        {
            // A second press during a run is ignored.
            if (IsInProgress)
                return;

            //Initialize to Backup process
            Reset();
            IsInProgress = true;

            //Background worker to run the process
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and the study handshake relies on it.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            //Run the backgound process
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs four sections in a fixed order: settings, data, logs, images. Each checked section
        /// copies its files into a subfolder of WorkFolder, zips it and deletes the folder when the
        /// zip succeeds. Value grows by 5 after each section whether or not it was checked.
        /// </summary>
        public void worker_DoWork(object sender, DoWorkEventArgs e)
        {

            string path = string.Empty;
            string workFolderPath = DeserializedObject.WorkFolder;

            BackgroundWorker backWorker = sender as BackgroundWorker;
            if (SettingCheckState == true)
            {

                FileCopy(SettingFileList, "SettingFiles");
                // workFolderPath now points to the subfolder, so the sections below reset it to
                // the root before building their own paths.
                workFolderPath += "\\SettingFiles";
                path = workFolderPath + ".zip";

                if (Directory.Exists(workFolderPath))
                {
                    if (CompressFileToZip(path, workFolderPath) == 0)
                        Directory.Delete(workFolderPath, true);

                }
            }
            // Added even when the section was skipped, so the bar still reaches the +20 part of
            // Max.
            Value += 5;

            if (DataCheckState == true)
            {
                workFolderPath = DeserializedObject.WorkFolder;
                // Only Maintenance copies the data files; other roles get a fresh DataFiles folder
                // holding just the patient table from ReadPatientTable.
                if (Role == "Maintenance")
                    FileCopy(DataFileList, "DataFiles");
                else
                {
                    string backupFolderPath = workFolderPath + "\\DataFiles";
                    if (Directory.Exists(backupFolderPath))
                    {
                        Directory.Delete(backupFolderPath, true);
                    }
                    Directory.CreateDirectory(backupFolderPath);
                    _accessDB.SerializeToPatientTblXml(PatientTable, backupFolderPath + "\\PATIENT_TBL.xml");
                }
                workFolderPath += "\\DataFiles";
                path = workFolderPath + ".zip";
                if (Directory.Exists(workFolderPath))
                {
                    if (CompressFileToZip(path, workFolderPath) == 0)
                        Directory.Delete(workFolderPath, true);

                }

            }
            Value += 5;

            if (LogCheckState == true)
            {
                // With no log files found, a message is shown instead and no LogFiles zip is made.
                if (LogFileList.Count > 0)
                {
                    FileCopy(LogFileList, "LogFiles");


                    workFolderPath = DeserializedObject.WorkFolder; //Get the Root Path and compress Folder .
                    workFolderPath += "\\LogFiles";
                    path = workFolderPath + ".zip";
                    if (Directory.Exists(workFolderPath))
                    {
                        if (CompressFileToZip(path, workFolderPath) == 0)
                            Directory.Delete(workFolderPath, true);


                    }
                }
                else
                {
                    MessageBox.Show(ItemViewViewModel.LogFilesNotFoundMessage, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

            }
            Value += 5;
            // StudyFileList comes from GetImageOutputSize; when it is empty the image section is
            // skipped, even if checked.
            if (ImageCheckState == true && _role == "Maintenance" && StudyFileList.Count > 0)
            {
                BackupImage(backWorker);

            }
            Value += 5;
        }

        // On worker reporting change of process do the appropriate task.
        public void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the StudyInfo.zip check reports progress, so every ProgressChanged asks this
            // question. The abort flag is set before _reportProgress releases the spinning worker,
            // so the worker reads the user's answer.
            MessageBoxResult result = MessageBox.Show(ItemViewViewModel.ReplaceStudyZipMessage, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
            {
                _studyAbortedFlag = true;
            }
            _reportProgress = true;
        }

        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared first, so a new run can start even if a message below is left open.
            IsInProgress = false;
            // A section that threw ended the run; its error is reported with the files not copied.
            if (e.Error != null)
                FilesNotCopied.Add(e.Error.Message);
            // Empty when nothing failed, in which case no failure message is shown.
            string fileNotCopied = string.Join(Environment.NewLine, FilesNotCopied);
            if (!String.IsNullOrEmpty(fileNotCopied))
                MessageBox.Show(fileNotCopied, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            // The abort message is shown only when images were the only category besides the
            // personal-info and duration options; if another section ran, the run counts as
            // completed even after a cancel.
            if (_studyAbortedFlag == true && SettingCheckState == false && LogCheckState == false && DataCheckState == false)
                MessageBox.Show(ItemViewViewModel.StudyAbortedMessage, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show(ItemViewViewModel.BackupCompletedMessage, ItemViewViewModel.MessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            Reset();
            EnableControlsAfterCompletion();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the bar to Min; used before and after each run.
        /// </summary>
        public void Reset()
        {
            Value = Min;
        }

        #region "File Copy"

        /// <summary>
        /// For each configured folder whose role and type both match, ignoring case, reads every
        /// CSV in that folder. Several matching folders add to the same lists.
        /// </summary>
        public void InitializeReading(string type)
        {
            string filelocation = string.Empty;
            foreach (Folder folder in DeserializedObject.TargetFileListFolders.Folder)
            {
                if (string.Equals(folder.Role, Role, StringComparison.OrdinalIgnoreCase) && string.Equals(folder.Type, type, StringComparison.OrdinalIgnoreCase))
                {
                    filelocation = _absolutePath + "\\" + folder.Path;
                    GetCSVFileNames(filelocation, type);
                }
            }

        }

        /// <summary>
        /// Each CSV line is read as type,path. "f" adds one file, and "d" adds a folder
        /// recursively. Any path containing "Hippa" gathers the HIPPA log files instead. A line
        /// without a comma throws and ends that CSV; the reader is closed either way.
        /// </summary>
        public void GetCSVFileNames(string csvFolderPath, string type)
        {
            string Sourcepath = string.Empty;
            string[] strLine;
            string strType = string.Empty;
            string strLine1 = string.Empty;
            string strPath = string.Empty;
            DirectoryInfo CSVFolder = new DirectoryInfo(csvFolderPath);
            // Only CSV files directly in the folder are read, not those in subfolders.
            FileInfo[] CSVFile = CSVFolder.GetFiles("*.csv");

            foreach (FileInfo csv in CSVFile)//multiple csv may exist in different directory, end EOF will be specified to csv file
            {
                StreamReader readCSV = null;
                try
                {
                    readCSV = new StreamReader(csv.FullName);
                    while (readCSV.EndOfStream != true)
                    {
                        strLine1 = readCSV.ReadLine();
                        // Fields after the second comma are ignored, so a path containing a comma
                        // is cut at that comma.
                        strLine = strLine1.Split(',');
                        strType = strLine[0];
                        strPath = strLine[1];

                        // Case-sensitive; when matched, the type field is ignored and the Data\Log
                        // folder is searched instead of the CSV path.
                        if (strPath.Contains("Hippa"))
                        {
                            /* VS98 #530 - START */
                            HippaFileNames.Clear();
                            string hippaLogPath = _absolutePath + "\\Data\\Log";
                            DirectoryInfo filelog = new DirectoryInfo(hippaLogPath);
                            GetHippaFiles(hippaLogPath, filelog);
                            AddHippaFilesToList();
                            /* VS98 #530 - END */
                        }
                        else
                        {
                            // Lower-cased, so F and D also work; any other type is skipped without
                            // a message.
                            switch (strType.ToLower())
                            {
                                case "f":
                                    Sourcepath = _absolutePath + "\\" + strPath;
                                    AddFiletoList(Sourcepath, strPath);
                                    break;
                                case "d":
                                    Sourcepath = _absolutePath + "\\" + strPath;
                                   
                                    // The date filter applies only while the log checkbox is on
                                    // and this read is for log files; otherwise the whole folder
                                    // is added.
                                    if ((this.LogCheckState) && (this.SetType.LogFiles))//Filtering will be applied only for Log Files                        
                                    {
                                        if (DurationCheckState)
                                        {
                                            if (ItemViewViewModel.StartDate.Date != null)
                                                if (ItemViewViewModel.EndDate.Date != null)
                                                {
                                                    AddAllFiletoListFilter(Sourcepath, strPath);
                                                    break;
                                                }

                                        }
                                        AddAllFiletoList(Sourcepath, strPath);
                                        break;
                                    }
                                    else
                                    {
                                        AddAllFiletoList(Sourcepath, strPath);
                                        break;
                                    }


                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // Runs even when a bad line threw, so the file handle is released before the
                    // next CSV.
                    if (readCSV != null)
                        readCSV.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds an existing file to each list chosen by SetType and adds its length to that list's
        /// size. Missing files and errors are skipped silently.
        /// </summary>
        public void AddFiletoList(string source, string relativePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(source);
                if (fileInfo.Exists)
                {
                    FileInformation fileInfoEntry = new FileInformation();
                    fileInfoEntry.Sourcepath = source;
                    fileInfoEntry.RelativePath = relativePath;
                    if (this.SetType.SettingFiles == true)
                    {
                        // Exact string match on the full source path; two CSV lines naming the
                        // same file add it once.
                        var FileExists = SettingFileList.Where(c => c.Sourcepath == source); 

                        if (FileExists.Count() == 0)
                        {
                            SettingFileList.Add(fileInfoEntry);
                            settingFileSize += fileInfo.Length;
                        }
                    }
                    if (this.SetType.DataFiles == true)
                    {
                        DataFileList.Add(fileInfoEntry);
                        dataFileSize += fileInfo.Length;
                    }
                    if (this.SetType.LogFiles == true)
                    {
                        LogFileList.Add(fileInfoEntry);
                        logFileSize += fileInfo.Length;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Recursive like AddAllFiletoList, but keeps only files whose name starts with yyyyMMdd
        /// before the first '_'. Files starting with "cpf", and files whose name does not start with
        /// such a date, are skipped.
        /// </summary>
        public void AddAllFiletoListFilter(string source, string relativePath)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(source);
                FileInfo[] fileInfo = directoryInfo.GetFiles();
                string[] filePath;
                int year = 0;
                int month = 0;
                int date = 0;
                foreach (FileInfo filename in fileInfo)
                {
                    // The last backslash segment is the file name, which the date test below
                    // reads.
                    filePath = filename.FullName.Split('\\');
                    string destfilename = filePath.Last();
                    if (!destfilename.StartsWith("cpf"))
                    {
                        // The part before the first underscore must start with eight digits
                        // forming a valid yyyyMMdd date; for example, a name starting with
                        // yyyyMMdd followed by _app.log passes, and app.log does not.
                        sourceFileName = destfilename.Split('_');
                        sourceFileDate = sourceFileName.First();
                        // TryParseExact rejects non-digits and impossible dates such as month 13,
                        // so the Convert and DateTime calls below cannot fail.
                        if (sourceFileDate.Length < 8 || !DateTime.TryParseExact(sourceFileDate.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                            continue;
                        year = Convert.ToInt16(sourceFileDate.Substring(0, 4));
                        month = Convert.ToInt16(sourceFileDate.Substring(4, 2));
                        date = Convert.ToInt16(sourceFileDate.Substring(6, 2));
                        sourceFileNameDate = new DateTime(year, month, date);
                        startDate = ItemViewViewModel.StartDate.Date;
                        endDate = ItemViewViewModel.EndDate.Date;
                        // Both ends are inclusive, and the comparison works on whole days because
                        // the dates carry no time.
                        if (sourceFileNameDate >= startDate)
                            if (sourceFileNameDate <= endDate)
                            {
                                AddFiletoList(filename.FullName, relativePath);
                            }
                    }
                }
                DirectoryInfo[] LowerDrectory = directoryInfo.GetDirectories();
                foreach (DirectoryInfo directory in LowerDrectory)
                {
                    // The subfolder is appended to the relative path, so FileCopy rebuilds the
                    // same tree under the destination.
                    AddAllFiletoListFilter(directory.FullName, relativePath + @"\" + directory);
                }
            }
            catch (IOException catchexp)
            {
            }
        }

        public void AddAllFiletoList(string source, string relativePath)
        {
            /*Collects all files of a folder (with sub folders) recursively, keeping the relative folder structure*/
            try
            {
                // A missing folder makes GetFiles throw DirectoryNotFoundException, an
                // IOException, so that entry adds nothing.
                DirectoryInfo directoryInfo = new DirectoryInfo(source);
                FileInfo[] fileInfo = directoryInfo.GetFiles();
                foreach (FileInfo filename in fileInfo)
                {
                    AddFiletoList(filename.FullName, relativePath);
                }
                DirectoryInfo[] LowerDrectory = directoryInfo.GetDirectories();
                foreach (DirectoryInfo directory in LowerDrectory)
                {
                    AddAllFiletoList(directory.FullName, relativePath + @"\" + directory);
                }
            }
            catch (IOException cathexception)
            {
            }
        }

        /* VS98 #530 - START */
        public void GetHippaFiles(string _filepath, DirectoryInfo Log)
        {
            try
            {
                foreach (FileInfo item in Log.GetFiles())
                {
                    if (item.FullName.Contains("Hippa"))
                        HippaFileNames.Add(item.FullName);
                }
                foreach (DirectoryInfo dir in Log.GetDirectories())
                {
                    GetHippaFiles(dir.FullName, dir);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds the gathered files with an empty relative path, so FileCopy places them straight
        /// under the type folder. With the duration option on, they pass the same yyyyMMdd start
        /// and end test as AddAllFiletoListFilter.
        /// </summary>
        public void AddHippaFilesToList()
        {
            int year = 0;
            int month = 0;
            int date = 0;
            string[] filePath;
            string destfilename;
            foreach (string filename in HippaFileNames)
            {
                if (DurationCheckState)
                {
                    if (ItemViewViewModel.StartDate.Date != null)
                        if (ItemViewViewModel.EndDate.Date != null)
                        {
                            filePath = filename.Split('\\');
                            destfilename = filePath.Last();
                            sourceFileName = destfilename.Split('_');
                            sourceFileDate = sourceFileName.First();
                            if (sourceFileDate.Length < 8 || !DateTime.TryParseExact(sourceFileDate.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                                continue;
                            year = Convert.ToInt16(sourceFileDate.Substring(0, 4));
                            month = Convert.ToInt16(sourceFileDate.Substring(4, 2));
                            date = Convert.ToInt16(sourceFileDate.Substring(6, 2));
                            sourceFileNameDate = new DateTime(year, month, date);
                            startDate = ItemViewViewModel.StartDate.Date;
                            endDate = ItemViewViewModel.EndDate.Date;
                            if (sourceFileNameDate >= startDate)
                                if (sourceFileNameDate <= endDate)
                                {
                                    AddFiletoList(filename, "");
                                }
                        }
                }
                else
                {
                    AddFiletoList(filename, "");
                }
            }
        }
        /* VS98 #530 - END */

        public void FileCopy(List<FileInformation> FileList, string typeName)
        {
            // The destination is removed and recreated on every call, so leftovers from an earlier
            // unzipped run are lost.
            flagDelete = 0;
            string relativePath = string.Empty;
            string sourcepath = string.Empty;

            // The folder is named after the category, for example SettingFiles, and DoWork zips
            // that same folder afterwards.
            string destinationpath = DeserializedObject.WorkFolder + "\\" + typeName;

            try
            {
                if (flagDelete == 0)
                {
                    if (Directory.Exists(destinationpath))
                        Directory.Delete(destinationpath, true);
                    Directory.CreateDirectory(destinationpath);
                    flagDelete = 1;
                }

                foreach (FileInformation File in FileList)
                {
                    // A file that fails is recorded and the loop goes on with the next one.
                    try
                    {
                        string[] spath = File.Sourcepath.Split('\\');
                        string name = spath.Last();
                        // A file entry keeps its folders: Config\a.xml gives Config\ and a.xml. A
                        // folder entry gets a trailing separator: Logs\sub becomes Logs\sub\ for
                        // x.log.
                        relativePath = File.RelativePath.Contains(name) ? File.RelativePath.Replace(name, "") : File.RelativePath + "\\";
                        string destfilepath = destinationpath + "\\" + relativePath;

                        if (!Directory.Exists(destfilepath))
                            Directory.CreateDirectory(destfilepath);

                        string destfilename = destfilepath + name;

                        if (System.IO.File.Exists(File.Sourcepath))
                        {
                            sourcepath = File.Sourcepath;
                            // Overwrite is allowed because several entries may map to the same
                            // destination name.
                            System.IO.File.Copy(File.Sourcepath, destfilename, true);

                        }
                        else
                        {
                            FilesNotCopied.Add(File.Sourcepath + "-FileNotFound");
                        }

                        // Counted for missing files as well, so that the bar stays in step with
                        // Max.
                        Value += 1;
                    }
                    catch (Exception ex)
                    {
                        FilesNotCopied.Add(File.Sourcepath + "-" + ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                // Reached when the destination folder itself cannot be reset; sourcepath then
                // holds the last copied file or is empty.
                FilesNotCopied.Add(sourcepath + "-" + ex.Message); /* VS98 #538 */
            }


        }

        internal void closeView()
        {
            BackupView.Close();
        }
        internal void SelectAll()
        {
            BackupView.lvs.SelectAll();
        }
        internal void DeSelectAll()
        {
            BackupView.lvs.UnselectAll();
        }

        #endregion

        #region "Import Patient Table Data"

        /// <summary>
        /// Loads every patient row for the non-Maintenance data backup; without this call an empty
        /// table is written.
        /// </summary>
        public void ReadPatientTable()
        {
            string PatientTableInfo = "Select * from PATIENT_TBL";
            PatientTable = _accessDB.ReadPatientTable(PatientTableInfo);
        }

        #endregion

        /// <summary>
        /// The conditions reduce to two checks. With images checked, all three groups are enabled;
        /// otherwise, with logs checked, the general and log groups are enabled; otherwise only the
        /// general group.
        /// </summary>
        private void EnableControlsAfterCompletion()
        {
            if (((SettingCheckState == true && LogCheckState == true && DataCheckState == true)
                && (ImageCheckState == true)) || (ImageCheckState == true))
            {
                ItemViewViewModel.EnableControls();
                ItemViewViewModel.EnableLogRelatedConstrols();
                ItemViewViewModel.EnableStudyRelatedControls();
            }
            else if (((SettingCheckState == true && LogCheckState == true && DataCheckState == true))
                || (LogCheckState == true))
            {
                ItemViewViewModel.EnableControls();
                ItemViewViewModel.EnableLogRelatedConstrols();

            }
            else
            {
                ItemViewViewModel.EnableControls();
            }

        }



        /// <summary>
        /// Notifies the bound view of Value, Min, Max and StudyListCollection changes; with no
        /// subscribers it does nothing.
        /// </summary>
        private void OnPropertyChanged(string pPropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(pPropertyName));
            }
        }

        #endregion

        #region Private Members

        private Boolean _settingCheckState;
        private Boolean _logCheckState;
        private Boolean _imageCheckState;
        private Boolean _dataCheckState;
        private Boolean _durationCheckState;
        private Boolean _personalInfoCheckState;/* VS98 #530 */
        private double settingFileSize;
        private double dataFileSize;
        private double logFileSize;
        private double imageFileSize;
        /// <summary>
        /// Counted by GetStudyFilesInfo and used in Max; BackupImage resets it before the study
        /// files are read again.
        /// </summary>
        private int imageFileCount;
        private BackupDomainExtenderViewModel itemViewViewModel; /* VS98 #530 */
        private int flagDelete;
        private BackupItemView _mainWindow;
        private bool _isInProgress;
        private int _value;
        private int _min;
        private int _max;
        /// <summary>
        /// Handshake flag set on the UI thread by ProgressChanged and polled by the worker in
        /// BackupImage and IsStudyBackupExists.
        /// </summary>
        private bool _reportProgress;
        /// <summary>
        /// Shared by the date-filtered study query and the file date filters, each of which loads
        /// them from the view model before comparing.
        /// </summary>
        private DateTime? startDate;
        private DateTime? endDate;
        /// <summary>
        /// Scratch values of the filename date tests, overwritten for each file checked.
        /// </summary>
        private string[] sourceFileName;
        private string sourceFileDate;
        private DateTime? sourceFileNameDate;
        /// <summary>
        /// True after the user refuses to replace StudyInfo.zip; read by BackupImage and by the
        /// completion handler.
        /// </summary>
        private bool _studyAbortedFlag;

        DBAccessor _accessDB;
        /// <summary>
        /// The patients of the selected studies without duplicates, rebuilt in ReadStudyDBData and
        /// written to StudyInfo by BackupImage.
        /// </summary>
        DataTable PatientDBFilteredTable;
        /// <summary>
        /// The dialog created by the constructor; the close and selection helpers act on it.
        /// </summary>
        BackupItemView BackupView;
        BackupToolDomainExtenderSetting deserializedObject;
        #endregion
    }
}
