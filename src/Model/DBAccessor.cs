/*
 * Reads a local Access database through one shared OLE DB connection and command. It turns query
 * results into Study objects or DataTables, masks personal columns, and writes tables to XML files
 * together with their schema. Each read sets CommandText on the shared command, opens the
 * connection when needed and closes it in finally, so calls must run one at a time and leave the
 * connection closed. Patient export takes rows already read from the patient table, queries the
 * study ids of each patient, and writes one row per study with the study id appended to the
 * patient id. Failures are caught inside each method and produce empty or partial results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;


namespace BackupTool.Model
{
    public class DBAccessor
    {
        /// <summary>
        /// Built once in the constructor from the source folder.
        /// </summary>
        private string localDBConnectionString;
        /// <summary>
        /// Shared scratch value holding the last study id read, set by SetNewPatientID and
        /// GetStudyID.
        /// </summary>
        private string _studyID;
        /// <summary>
        /// Every method uses OLEDBCommand.Connection, so assigning a new connection here does not
        /// change what the queries run against.
        /// </summary>
        public OleDbConnection OLEDBConnection { get; set; }

        public OleDbCommand OLEDBCommand { get; set; }

        /// <summary>
        /// Column names treated as personal data. Matching uses exact, case-sensitive string
        /// equality.
        /// </summary>
        private List<string> PersonalInformation = new List<string>();

        public DBAccessor(string sourcePath)
        {
            LoadPersonalInfoFields();
            // Jet 4.0 provider with an empty user and password. The database file sits under
            // sourcePath, for example "C:\Tool" gives "C:\Tool\Data\DB\LocalDB.mdb".
            localDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourcePath + "\\Data\\DB\\LocalDB.mdb;User Id=;Password=;";
            // Created closed; each read opens it on demand.
            OLEDBConnection = new OleDbConnection(this.localDBConnectionString);
            OLEDBCommand = new OleDbCommand();
            OLEDBCommand.Connection = OLEDBConnection;
        }

        /// <summary>
        /// Public, and also run by the constructor, so a second call appends duplicate names. This
        /// is harmless because the list is only used with Contains.
        /// </summary>
        public void LoadPersonalInfoFields()
        {
            PersonalInformation.Add("PATIENT_ID");
            PersonalInformation.Add("PATIENT_NAME_SINGLE");
            PersonalInformation.Add("PATIENT_NAME_IDEO");
            PersonalInformation.Add("PATIENT_NAME_PHONO");
            PersonalInformation.Add("REQUESTING_PHYSICIAN_SINGLE");
            PersonalInformation.Add("REQUESTING_PHYSICIANS_NAME_IDEO");
            PersonalInformation.Add("REQUESTING_PHYSICIANS_NAME_PHONO");
            PersonalInformation.Add("SCHEDULED_PHYSICIAN_SINGLE");
            PersonalInformation.Add("SCHEDULED_PHYSICIAN_IDEO");
            PersonalInformation.Add("SCHEDULED_PHYSICIAN_PHONO");
            PersonalInformation.Add("OTHER_PATIENT_IDS");
            PersonalInformation.Add("OTHER_PATIENT_NAMES_SINGLE");
            PersonalInformation.Add("OTHER_PATIENT_NAMES_IDEO");
            PersonalInformation.Add("OTHER_PATIENT_NAMES_PHONO");
            PersonalInformation.Add("ETHNIC_GROUP");
            PersonalInformation.Add("PATIENT_BIRTH_NAME_SINGLE");
            PersonalInformation.Add("PATIENT_BIRTH_NAME_IDEO");
            PersonalInformation.Add("PATIENT_BIRTH_NAME_PHONO");
            PersonalInformation.Add("MOTHERS_BIRTH_NAME_SINGLE");
            PersonalInformation.Add("MOTHERS_BIRTH_NAME_IDEO");
            PersonalInformation.Add("MOTHERS_BIRTH_NAME_PHONO");
            PersonalInformation.Add("OPERATORS_NAME_SINGLE");
            PersonalInformation.Add("OPERATORS_NAME_IDEO");
            PersonalInformation.Add("OPERATORS_NAME_PHONO");
            PersonalInformation.Add("PERFORM_PHYSICIAN_SINGLE");
            PersonalInformation.Add("PERFORM_PHYSICIAN_IDEO");
            PersonalInformation.Add("PERFORM_PHYSICIAN_PHONO");
        }

        /// <summary>
        /// Columns are read by position, so the query must return them in this order: UID, PPS id,
        /// PPS start date, patient id, three name parts, study date, study time, accession number
        /// and image count.
        /// </summary>
        public ObservableCollection<Study> GetStudyList(string queryString)
        {                        
            // Stays the same instance for the whole method, so both the success and failure paths
            // return the Study objects built so far.
            ObservableCollection<Study> studyCollection = new ObservableCollection<Study>();
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            // Opens only when closed, since opening an already open connection throws.
            if (OLEDBCommand.Connection.State != ConnectionState.Open)
            {
                OLEDBCommand.Connection.Open();
            }
            OLEDBCommand.CommandText = queryString;
            try
            {                
                OleDbDataReader dataReader;
                // CloseConnection makes closing the reader also close the connection.
                dataReader = OLEDBCommand.ExecuteReader(CommandBehavior.CloseConnection);
                // With no rows the table stays empty and the loop adds nothing.
                if (dataReader.HasRows)
                {
                    dataTable.Load(dataReader);
                }
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var obj = new Study();                  

                    DateTime? studyDate = null;                    
                    DateTime? studyTime = null;
                    string patientName = string.Empty;
                    // Null columns become empty strings, 0, or default(DateTime) instead of
                    // throwing on conversion.
                    obj.StudyInstanceUID = dataRow[0] == DBNull.Value ? string.Empty : dataRow[0].ToString();
                    obj.PerformedPsLID = dataRow[1] == DBNull.Value ? 0 : Convert.ToInt32(dataRow[1]);
                    obj.PpsStartDate = dataRow[2] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(dataRow[2]);
                    obj.PatientID = dataRow[3] == DBNull.Value ? string.Empty : dataRow[3].ToString();
                    obj.PatientNameSingle = dataRow[4] == DBNull.Value ? string.Empty : dataRow[4].ToString();
                    obj.PatientNameIdeo = dataRow[5] == DBNull.Value ? string.Empty : dataRow[5].ToString();
                    obj.PatientNamePhono = dataRow[6] == DBNull.Value ? string.Empty : dataRow[6].ToString();

                    // Joins the non-empty name parts with "=" in the order single, ideographic,
                    // phonetic. For example, single "A", ideographic empty and phonetic "C" give
                    // "A=C", and only a phonetic "C" gives "C".
                    if (!string.IsNullOrEmpty(obj.PatientNameSingle))
                    {
                        patientName = obj.PatientNameSingle;
                        if (!string.IsNullOrEmpty(obj.PatientNameIdeo))
                        {
                            patientName = patientName + "=" + obj.PatientNameIdeo;
                        }
                        if (!string.IsNullOrEmpty(obj.PatientNamePhono))
                        {
                            patientName = patientName + "=" + obj.PatientNamePhono;
                        }
                    }
                    else if (!string.IsNullOrEmpty(obj.PatientNameIdeo))
                    {
                        patientName = obj.PatientNameIdeo;
                        if (!string.IsNullOrEmpty(obj.PatientNamePhono))
                        {
                            patientName = patientName + "=" + obj.PatientNamePhono;
                        }
                    }
                    else
                    {
                        patientName = obj.PatientNamePhono;
                    }

                    // The joined name replaces PatientNameSingle, so that property no longer holds
                    // only the single part.
                    obj.PatientNameSingle = patientName;
                    if (dataRow[7] != DBNull.Value)
                    {
                        studyDate = Convert.ToDateTime(dataRow[7]);
                    }

                    // The "/" in the format is the current culture's date separator, so the text
                    // can differ between machines.
                    obj.StudyDate = studyDate == null ? string.Empty : string.Format("{0:yyyy/MM/dd}", studyDate);

                    if (dataRow[8] != DBNull.Value)
                    {
                        studyTime = Convert.ToDateTime(dataRow[8]);
                    }

                    // Only the time of day in column 8 is kept, in 24-hour form; for example
                    // 2:05:09 PM gives "14:05:09".
                    obj.StudyTime = studyTime == null ? string.Empty : string.Format("{0:HH:mm:ss}", studyTime);
                    obj.AccessionNo = dataRow[9] == DBNull.Value ? string.Empty : dataRow[9].ToString();
                    obj.ImageCount = dataRow[10] == DBNull.Value ? 0 : Convert.ToInt32(dataRow[10]);

                    studyCollection.Add(obj);
                }
                dataReader.Close();               
            }
            catch (Exception)
            {
                // Returning from catch still runs the finally block, so the connection is closed
                // on this path too.
                return studyCollection;
            }
            finally
            {
                dataTable.Clear();
                // Also covers the failure path, where the reader may not have closed the
                // connection.
                OLEDBCommand.Connection.Close();
            }
            return studyCollection;
        }

        public void DBToXML(DataTable writeTable, string tableName, string filePath)
        {
            // Any failure, such as a table already owned by another DataSet, is swallowed, and the
            // caller gets no sign that the file was not written.
            try
            {

                DataSet ds = new DataSet(tableName + "_DATASET");

                // Both table names take the same path. Rows change only when the DataTable's own
                // TableName is PERFORMED_PROCEDURE_STEP_TBL, which SetNewPatientID checks itself;
                // the tableName argument is not what it checks.
                if (tableName == "PATIENT_TBL")
                {
                    writeTable = SetNewPatientID(writeTable);
                }

                if (tableName == "PERFORMED_PROCEDURE_STEP_TBL")
                {
                    writeTable = SetNewPatientID(writeTable);
                }


                // While the table belongs to this DataSet, WriteXml uses the DataSet name,
                // tableName plus "_DATASET", as the root element.
                ds.Tables.Add(writeTable);

                //write datatable to xml file
                writeTable.WriteXml(filePath, XmlWriteMode.WriteSchema);
                // Detaches the table so the caller can add it to another DataSet later.
                ds.Tables.Remove(writeTable);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes a file only for PATIENT_TBL; any other table name does nothing.
        /// </summary>
        public void DBToPatientXML(DataTable writeTable, string tableName, string filePath, bool protectPersonalInfo)
        {
            try
            {
                DataSet ds = new DataSet(tableName + "_DATASET");

                if (tableName == "PATIENT_TBL")
                {
                    // Swaps in a new table with one row per patient and study, masked when
                    // protectPersonalInfo is true.
                    writeTable = SetNewPatientID(writeTable, protectPersonalInfo);
                    ds.Tables.Add(writeTable);
                    //write datatable to xml file
                    writeTable.WriteXml(filePath, XmlWriteMode.WriteSchema);
                    ds.Tables.Remove(writeTable);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends "-" and the row's STUDY_ID to PATIENT_ID in place; for example PATIENT_ID "P1"
        /// with STUDY_ID "5" becomes "P1-5". STUDY_ID must come before PATIENT_ID in column order.
        /// Otherwise the suffix is the previous row's STUDY_ID, or empty for the first row, because
        /// _studyID is not reset per row.
        /// </summary>
        private DataTable SetNewPatientID(DataTable patientTable)
        {
            _studyID = string.Empty;
            foreach (DataRow row in patientTable.Rows)
            {
                foreach (DataColumn col in patientTable.Columns)
                {
                    if (row.Table.TableName == "PERFORMED_PROCEDURE_STEP_TBL")
                    {
                        if (col.ColumnName == "STUDY_ID")
                        {
                            _studyID = row[col.ColumnName].ToString();
                        }

                        if (col.ColumnName == "PATIENT_ID")
                        {
                            row[col.ColumnName] = row[col.ColumnName] + "-" + _studyID;
                        }
                    }
                }
            }
            return patientTable;
        }


        /// <summary>
        /// Builds a new table of the same schema with one copy of each patient row per study of
        /// that patient. A patient with no studies contributes no rows.
        /// </summary>
        private DataTable SetNewPatientID(DataTable patientTable, bool protectPersonalInfo)
        {
            List<string> studyIDs = new List<string>();

            _studyID = string.Empty;
            // Clone copies the columns and constraints but no rows.
            DataTable patientInfoTable = patientTable.Clone();

            foreach (DataRow row in patientTable.Rows)
            {
                string patientID = string.Empty;
                // Runs one query per patient row. A PATIENT_LID that cannot be converted to int
                // throws here and ends the whole export in the caller's catch.
                studyIDs = GetStudyIDList(Convert.ToInt32(row["PATIENT_LID"]));
                patientID = row["PATIENT_ID"].ToString();
                foreach (string studyStr in studyIDs)
                {
                    // The source row is changed before each import, and ImportRow copies its
                    // current values, so each copy keeps its own suffix. Patient "P1" with studies
                    // 10 and 11 yields "P1-10" and "P1-11", and the source row is left holding
                    // "P1-11".
                    row["PATIENT_ID"] = patientID + "-" + studyStr;
                    patientInfoTable.ImportRow(row);
                }
            }

            if (protectPersonalInfo)
            {
                // Masking runs after suffixing, so the suffixed id is masked; "P0001-10" becomes
                // "******10".
                patientInfoTable = ProtectPersonalInfo(patientInfoTable);
            }

            return patientInfoTable;
        }

        /// <summary>
        /// Masks every personal column of every row in place and returns the same table.
        /// </summary>
        private DataTable ProtectPersonalInfo(DataTable patientTable)
        {
            string personalInfo = string.Empty;
            foreach (DataRow row in patientTable.Rows)
            {
                foreach (DataColumn col in patientTable.Columns)
                {
                    if (PersonalInformation.Contains(col.ColumnName))
                    {
                        // A null cell reads as an empty string and is written back as that string,
                        // so DBNull becomes empty text.
                        personalInfo = row[col].ToString();

                        if (!string.IsNullOrEmpty(personalInfo))
                        {
                            personalInfo = GetDoubleByteValue(personalInfo);

                            // The first six characters are starred, or all of them when the value
                            // is shorter. "ABCDEFGH" gives "******GH" and "ABC" gives "***".
                            personalInfo = personalInfo.Length >= 6 ?

                            ReplaceWithStars(personalInfo, 6) : ReplaceWithStars(personalInfo, personalInfo.Length);
                        }
                        row[col] = personalInfo;
                    }
                }
            }
            return patientTable;
        }

        /// <summary>
        /// Stores the first STUDY_ID of the patient in _studyID.
        /// </summary>
        private void GetStudyID(int patientLID)
        {
            string queryString = string.Empty;
            try
            {
                // Opens unconditionally, so the connection must be closed on entry; otherwise Open
                // throws, the exception is swallowed and _studyID keeps its old value.
                OLEDBCommand.Connection.Open();

                queryString = "SELECT STUDY_ID FROM PERFORMED_PROCEDURE_STEP_TBL WHERE PATIENT_LID = ?";

                OleDbParameter studyIDParam = new OleDbParameter();
                studyIDParam.Value = patientLID;
                OLEDBCommand.Parameters.Clear();
                OLEDBCommand.Parameters.Add(studyIDParam);
                OLEDBCommand.CommandText = queryString;
                OLEDBCommand.CommandType = CommandType.Text;

                // ExecuteScalar returns the first column of the first row. With no matching row it
                // returns null, and Convert.ToString turns that into an empty string.
                _studyID = Convert.ToString(OLEDBCommand.ExecuteScalar());
            }
            catch (Exception)
            {

            }
            finally
            {
                // Clears the parameter so it does not carry over to the next query on the shared
                // command.
                OLEDBCommand.Parameters.Clear();
                OLEDBCommand.Connection.Close();
            }
        }

        /// <summary>
        /// Returns every STUDY_ID recorded for the patient, in reader order, as strings.
        /// </summary>
        private List<string> GetStudyIDList(int patientLID)
        {
            string queryString = string.Empty;
            List<string> studyIDs = new List<string>();


            try
            {
                // Same precondition as GetStudyID: if the connection is already open, Open throws
                // and an empty list is returned.
                OLEDBCommand.Connection.Open();

                // OLE DB binds "?" placeholders by position, so the single unnamed parameter fills
                // the PATIENT_LID value.
                queryString = "SELECT STUDY_ID FROM PERFORMED_PROCEDURE_STEP_TBL WHERE PATIENT_LID = ?";

                OleDbParameter studyIDParam = new OleDbParameter();
                studyIDParam.Value = patientLID;
                OLEDBCommand.Parameters.Clear();
                OLEDBCommand.Parameters.Add(studyIDParam);
                OLEDBCommand.CommandText = queryString;
                OLEDBCommand.CommandType = CommandType.Text;

                OleDbDataReader dataReader = OLEDBCommand.ExecuteReader();
                while (dataReader.Read())
                {
                    // A null STUDY_ID becomes an empty string, which later yields an id such as
                    // "P1-".
                    studyIDs.Add(dataReader.GetValue(0).ToString());
                }

                dataReader.Close();

                // The finally block still runs before this return, closing the connection.
                return studyIDs;
            }
            catch (Exception)
            {

            }
            finally
            {
                OLEDBCommand.Parameters.Clear();
                OLEDBCommand.Connection.Close();
            }
            // Reached only after a swallowed exception, and returns whatever ids were read before
            // it.
            return studyIDs;
        }

        public void SerializeToPatientTblXml(DataTable patientTable, string filePath)
        {
            try
            {

                // The DataSet name "PATIENT_TBL" becomes the root element of the written XML while
                // the table belongs to it.
                DataSet ds = new DataSet("PATIENT_TBL");

                ds.Tables.Add(patientTable);

                //write datatable to xml file
                patientTable.WriteXml(filePath, XmlWriteMode.WriteSchema);
                ds.Tables.Remove(patientTable);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads the whole result of the query into a new table. On failure the table is empty or
        /// holds the rows loaded before the error.
        /// </summary>
        public DataTable ReadPatientTable(string query)
        {
            DataTable patientTable = new DataTable();
            // Invariant culture keeps the table's sorting and comparisons independent of the
            // machine's settings.
            patientTable.Locale = CultureInfo.InvariantCulture;
            OLEDBCommand.CommandText = query;
            if (OLEDBCommand.Connection.State != ConnectionState.Open)
            {
                OLEDBCommand.Connection.Open();
            }
            try
            {
                //saving patient info in data table
                OleDbDataReader reader = OLEDBCommand.ExecuteReader();
                patientTable.Load(reader);
                reader.Dispose();
            }
            catch (Exception)
            {

            }
            finally
            {
                // Always closes the connection, leaving it closed for the open-unconditionally
                // methods called after this one.
                OLEDBCommand.Connection.Close();
            }
            return patientTable;
        }

        /// <summary>
        /// Loads the query result into a table named tableName and optionally masks personal
        /// columns. The name matters later, because SetNewPatientID only rewrites ids in a table
        /// named PERFORMED_PROCEDURE_STEP_TBL.
        /// </summary>
        public DataTable ReadDB(string query, string tableName, bool deletePersonal)
        {
            string str = string.Empty;
            DataTable outTable = new DataTable(tableName);
            outTable.Locale = CultureInfo.InvariantCulture;

            OLEDBCommand.CommandText = query;

            if (OLEDBCommand.Connection.State != ConnectionState.Open)
            {
                OLEDBCommand.Connection.Open();
            }
            try
            {
                OleDbDataReader reader = OLEDBCommand.ExecuteReader();
                outTable.Load(reader);

                // Uses the same six-character masking as ProtectPersonalInfo, done here while
                // reading.
                if (deletePersonal)
                {
                    foreach (DataRow row in outTable.Rows)
                    {
                        foreach (DataColumn col in outTable.Columns)
                        {
                            if (PersonalInformation.Contains(col.ColumnName))
                            {
                                str = row[col].ToString();
                                if (!string.IsNullOrEmpty(str))
                                {
                                    str = GetDoubleByteValue(str);
                                    str = str.Length >= 6 ?

                                    ReplaceWithStars(str, 6) : ReplaceWithStars(str, str.Length);
                                }
                                // Writes the value back even when it is empty, so null personal
                                // cells become empty strings.
                                row[col] = str;
                            }
                        }
                    }
                }
                reader.Dispose();
            }
            catch (Exception)
            {

            }
            finally
            {
                OLEDBCommand.Connection.Close();
            }
            return outTable;
        }

        /// <summary>
        /// Replaces the first countFromZero characters with '*'. A count larger than the string
        /// length throws IndexOutOfRangeException, so callers pass at most the length.
        /// </summary>
        public string ReplaceWithStars(string inputString, int countFromZero)
        {
            int count = 0;
            char[] finals = inputString.ToCharArray();
            for (count = 0; count < countFromZero; count = count + 1)
            {
                finals[count] = '*';
            }
            inputString = new string(finals);
            return inputString;
        }

        /// <summary>
        /// Round-trips the text through Shift_JIS only when at least one character takes more than
        /// one byte, and then returns the decoded bytes rather than the input. Text such as "ABC"
        /// (3 characters, 3 bytes) and the empty string come back unchanged.
        /// </summary>
        public string GetDoubleByteValue(string inStr)
        {
            string outStr = string.Empty;
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
            byte[] bites = enc.GetBytes(inStr);

            if (inStr.Length > 0 && inStr.Length != bites.Length)
            {
                outStr = enc.GetString(bites, 0, bites.Count());
            }
            else
            {
                outStr = inStr;
            }
            return outStr;
        }

        /// <summary>
        /// Does what the masking ReadDB overload does, and also collects the searchKey column as
        /// integers.
        /// </summary>
        public DataTable ReadDB(string query, string tableName, bool deletePersonal, string searchKey, out List<int> keyValue)
        {
            string str = string.Empty;
            // Assigned before anything can fail, so the out list always exists even when the read
            // throws.
            keyValue = new List<int>();
            DataTable outTable = new DataTable(tableName);
            outTable.Locale = CultureInfo.InvariantCulture;

            OLEDBCommand.CommandText = query;

            if (OLEDBCommand.Connection.State != ConnectionState.Open)
            {
                OLEDBCommand.Connection.Open();
            }
            try
            {
                OleDbDataReader reader = OLEDBCommand.ExecuteReader();
                outTable.Load(reader);

                foreach (DataRow row in outTable.Rows)
                {
                    foreach (DataColumn col in outTable.Columns)
                    {
                        // A row with no key value adds no key.
                        if (col.ColumnName == searchKey && row[col] != DBNull.Value)
                        {
                            // One entry per row with a non-null key, in row order. A value that
                            // cannot convert to int throws, which stops the loop and leaves later
                            // rows unmasked.
                            keyValue.Add(Convert.ToInt32(row[col]));
                        }

                        // Masking runs in the same pass as key collection, so the key column is
                        // read unmasked only if it is not in the personal list.
                        if (deletePersonal && PersonalInformation.Contains(col.ColumnName))
                        {
                            str = row[col].ToString();
                            if (!string.IsNullOrEmpty(str))
                            {
                                str = GetDoubleByteValue(str);
                                str = str.Length >= 6 ?
                                ReplaceWithStars(str, 6) : ReplaceWithStars(str, str.Length);
                            }
                            row[col] = str;
                        }
                    }
                }
                reader.Dispose();
            }
            catch (Exception)
            {

            }
            finally
            {
                OLEDBCommand.Connection.Close();
            }
            return outTable;
        }
    }
}
