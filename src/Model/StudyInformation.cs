/*
 * Two data holders for study records. Study carries one study's identifiers, patient name forms,
 * date and time strings and an image count. StudyFileInformation gathers, for one study ID and
 * start date, five DataTables with their file names and eight lists of FileInfo objects. Its
 * constructor fills every table, name and list with an empty value, so callers can add rows or
 * files straight away. No member reads or links the others, so keeping a table and its file name
 * in step is left to the code that fills them.
 */
using System;
using System.Collections.Generic;

namespace BackupTool.Model
{
    /// <summary>
    /// All fields start at language defaults: strings are null, the two Int32 values are 0, and
    /// _ppsStartDate is DateTime.MinValue. An unset start date therefore cannot be told apart by a
    /// null check.
    /// </summary>
    public class Study
    {
        String _studyID;
        Int32 _psLID;
        DateTime _ppsStartDate;
        String _patientID;
        String _patientNameSingle;
        String _patientNameIdeo;
        String _patientNamePhono;
        String _studyDate;
        String _studyTime;
        String _accessionNo;
        Int32 _ImageCount;

		/// <summary>
		/// StudyInstanceUID reads and writes the _studyID field; no other property uses it.
		/// </summary>
		public String StudyInstanceUID
		{
			get { return _studyID; }
			set { _studyID = value; }
		}
        public Int32 PerformedPsLID
        {
			get { return _psLID; }
			set { _psLID = value; }
        }
        public DateTime PpsStartDate
        {
			get { return _ppsStartDate; }
			set { _ppsStartDate = value; }
        }
        public String PatientID
        {
			get { return _patientID; }
			set { _patientID = value; }
        }
        public String PatientNameSingle
        {
			get { return _patientNameSingle; }
			set { _patientNameSingle = value; }
        }
        public String PatientNameIdeo
        {
			get { return _patientNameIdeo; }
			set { _patientNameIdeo = value; }
        }
        public String PatientNamePhono
        {
			get { return _patientNamePhono; }
			set { _patientNamePhono = value; }
        }
        /// <summary>
        /// StudyDate and StudyTime are kept as text with no parsing or format check, unlike
        /// PpsStartDate, which is a DateTime.
        /// </summary>
        public String StudyDate
        {
			get { return _studyDate; }
			set { _studyDate = value; }
        }
        public String StudyTime
        {
			get { return _studyTime; }
			set { _studyTime = value; }
        }
        public String AccessionNo
        {
			get { return _accessionNo; }
			set { _accessionNo = value; }
        }
        /// <summary>
        /// ImageCount is stored as given; nothing here ties it to a count of files.
        /// </summary>
        public Int32 ImageCount
        {
			get { return _ImageCount; }
			set { _ImageCount = value; }
        }        
    }

    public class StudyFileInformation
    {
        /// <summary>
        /// Both arguments are stored as given, even null. PPSStartDate stays text here, unlike the
        /// DateTime in Study, so a caller holding a DateTime must turn it into text first.
        /// </summary>
        public StudyFileInformation(String studyID, String ppsStartDate)
        {
            StudyID = studyID;
            PPSStartDate = ppsStartDate;
            // The chained assignment runs right to left, giving all five file-name properties
            // String.Empty rather than null.
            PerformedProcedureStepTableFileName =
            PerformedSeriesSequenceTableFileName =
            PerformedCodeSequenceTableFileName =
            ExposeImageInfoTableFileName =
            ExposureKeyTableFileName            = String.Empty;
            // Each table is a new DataTable with no columns or rows; its schema comes from
            // whatever fills it.
            PerformedProcedureStepTable      = new System.Data.DataTable();
            PerformedSeriesSequenceTable       = new System.Data.DataTable();
            PerformedCodeSequenceTable        = new System.Data.DataTable();
            ExposeImageInfoTable     = new System.Data.DataTable();
            ExposureKeyTable            = new System.Data.DataTable();
            // Each of the eight lists starts empty, so Add or Count works without a null check.
            ImgFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            CimgFileName                        = new System.Collections.Generic.List<System.IO.FileInfo>();
            IhdFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            IdmFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            IrmFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            IrsFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            IatFileName                         = new System.Collections.Generic.List<System.IO.FileInfo>();
            ThumbFileName                       = new System.Collections.Generic.List<System.IO.FileInfo>();
        }
        /// <summary>
        /// The setters below store any value, including null, so the non-null state set up by the
        /// constructor lasts only until a caller replaces a member.
        /// </summary>
        System.Data.DataTable _performedProcedureStepTable;
        System.Data.DataTable _performedSeriesSequenceTable;
        System.Data.DataTable _performedCodeSequenceTable;
        System.Data.DataTable _exposeImageInfoTable;
        System.Data.DataTable _exposureKeyTable;
        String _studyID;
        String _ppsStartDate;
        string _performedProcedureStepTableFileName;
        string _performedSeriesSequenceTableFileName;
        string _performedCodeSequenceTableFileName;
        string _exposeImageInfoTableFileName;
        string _exposureKeyTableFileName;
        /// <summary>
        /// Despite the FileName names, these lists hold FileInfo objects, not strings.
        /// </summary>
        System.Collections.Generic.List<System.IO.FileInfo> imgFileName;
        System.Collections.Generic.List<System.IO.FileInfo> cimgFileName;
        System.Collections.Generic.List<System.IO.FileInfo> iatFileName;
        System.Collections.Generic.List<System.IO.FileInfo> idmFileName;
        System.Collections.Generic.List<System.IO.FileInfo> thumbFileName;
        System.Collections.Generic.List<System.IO.FileInfo> ihdFileName;
        System.Collections.Generic.List<System.IO.FileInfo> irsFileName;
        System.Collections.Generic.List<System.IO.FileInfo> irmFileName;

		/// <summary>
		/// Each table property returns the same DataTable instance it holds, so rows added through
		/// the getter change the stored table.
		/// </summary>
		public System.Data.DataTable PerformedProcedureStepTable
		{
			get { return _performedProcedureStepTable; }
			set { _performedProcedureStepTable = value; }
		}
		public System.Data.DataTable PerformedSeriesSequenceTable
		{
			get { return _performedSeriesSequenceTable; }
			set { _performedSeriesSequenceTable = value; }
		}
		public System.Data.DataTable PerformedCodeSequenceTable
		{
			get { return _performedCodeSequenceTable; }
			set { _performedCodeSequenceTable = value; }
		}
		public System.Data.DataTable ExposeImageInfoTable
		{
			get { return _exposeImageInfoTable; }
			set { _exposeImageInfoTable = value; }
		}
		public System.Data.DataTable ExposureKeyTable
		{
			get { return _exposureKeyTable; }
			set { _exposureKeyTable = value; }
		}
		public String StudyID
		{
			get { return _studyID; }
			set { _studyID = value; }
		}
		public String PPSStartDate
		{
			get { return _ppsStartDate; }
			set { _ppsStartDate = value; }
		}
		/// <summary>
		/// The file-name strings are separate from the tables; setting one does not load or rename
		/// anything.
		/// </summary>
		public string PerformedProcedureStepTableFileName
		{
			get { return _performedProcedureStepTableFileName; }
			set { _performedProcedureStepTableFileName = value; }
		}
		public string PerformedSeriesSequenceTableFileName
		{
			get { return _performedSeriesSequenceTableFileName; }
			set { _performedSeriesSequenceTableFileName = value; }
		}
		public string PerformedCodeSequenceTableFileName
		{
			get { return _performedCodeSequenceTableFileName; }
			set { _performedCodeSequenceTableFileName = value; }
		}
		public string ExposeImageInfoTableFileName
		{
			get { return _exposeImageInfoTableFileName; }
			set { _exposeImageInfoTableFileName = value; }
		}
		public string ExposureKeyTableFileName
		{
			get { return _exposureKeyTableFileName; }
			set { _exposureKeyTableFileName = value; }
		}
		/// <summary>
		/// The getters hand out the list itself, so callers add files to it in place.
		/// </summary>
		public System.Collections.Generic.List<System.IO.FileInfo> ImgFileName
		{
			get { return imgFileName; }
			set { imgFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> CimgFileName
		{
			get { return cimgFileName; }
			set { cimgFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> IatFileName
		{
			get { return iatFileName; }
			set { iatFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> IdmFileName
		{
			get { return idmFileName; }
			set { idmFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> ThumbFileName
		{
			get { return thumbFileName; }
			set { thumbFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> IhdFileName
		{
			get { return ihdFileName; }
			set { ihdFileName = value; }
		}
		/// <summary>
		/// The list properties differ only in name; the class treats all eight the same way.
		/// </summary>
		public System.Collections.Generic.List<System.IO.FileInfo> IrsFileName
		{
			get { return irsFileName; }
			set { irsFileName = value; }
		}
		public System.Collections.Generic.List<System.IO.FileInfo> IrmFileName
		{
			get { return irmFileName; }
			set { irmFileName = value; }
		}
    }
}
