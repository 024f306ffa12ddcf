/*
 * Restores patient and study records into a local .mdb database through OLE DB. It does this
 * either by copying the patient table from another .mdb file or by loading per-table XML exports.
 * Most methods share the one connection and command built by the constructor and open and close it
 * around each query, so one call must finish before the next starts. XMLToDB must run table by
 * table in parent-to-child order: procedure step, series, code, exposure key, then image info.
 * Each step records the exported IDs and the IDs read back after insert, and later steps rewrite
 * foreign keys from those lists. The lists are fields that nothing in this class clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Restore.ViewModel;

namespace Restore.Model
{
    /// <summary>
    ///     Summary description for DBAccessor.
    /// </summary>
    public class DBAccessor
    {
        #region fields and properties

            /// <summary>
            /// Connection string for the target database, built once in the constructor.
            /// CreateExposeImageInfoInsertQuery reuses it to open a second, transactional
            /// connection.
            /// </summary>
            private string ConsoleDBConnectionString;

            /// <summary>
            /// Study ID from the last row of the XML table read by IsNewStudy; it stays unchanged
            /// if that table has no STUDY_ID column.
            /// </summary>
            private string _studyID;

            /// <summary>
            /// Status of the last procedure-step row, set as a side effect of IsNewStudy through
            /// GetStudyID.
            /// </summary>
            public int _ppsStatus;

            /// <summary>
            /// PERFORMED_PS_LID of the last exported procedure-step row; series and code rows
            /// carrying this value are the ones remapped.
            /// </summary>
            private string _oldPerformedPSLID;

            /// <summary>
            /// PERFORMED_PS_LID read back from the database for the restored study; series and code
            /// rows are rewritten to it and their new IDs are queried by it.
            /// </summary>
            private string _newPerformedPSLID;

            /// <summary>
            ///     Instance of OleDbConnection class.
            /// </summary>
            public OleDbConnection OLEDBConnection { get; set; }

            /// <summary>
            ///     Instance of OleDbCommand class.
            /// </summary>
            public OleDbCommand OLEDBCommand { get; set; }

            /// <summary>
            ///     Instance of OleDbConnection class.
            /// </summary>
            public OleDbConnection SourceDBConnection { get; set; }

            /// <summary>
            ///     Instance of OleDbCommand class.
            /// </summary>
            public OleDbCommand SourceDBCommand { get; set; }

            private List<string> PersonalInformation = new List<string>();

            /// <summary>
            /// Patient LID found by PATIENT_ID for the procedure-step row being restored; it is
            /// empty when no patient matches.
            /// </summary>
            private string _patientLID;

            /// <summary>
            /// Exported and database series IDs, matched by position: the exported ID at index k
            /// maps to the database ID at index k in SetNewExposureKeyLID.
            /// </summary>
            public List<string> _oldPerformedSeriesSQLID = new List<string>();
            public List<string> _newPerformedSeriesSQLID = new List<string>();

            /// <summary>
            /// Exported and database code-sequence IDs, used by SetNewPerformedCodeSQLID to rewrite
            /// PERFORMED_CODE_SQ_LID in exposure-key rows.
            /// </summary>
            public List<string> _oldPerformedCodeSQLID = new List<string>();
            public List<string> _newPerformedCodeSQLID = new List<string>();

            /// <summary>
            /// Exposure-key IDs. The exported list gets one entry per image-info row, and the
            /// database list is filled from EXPOSURE_KEY_TBL; SetNewExposureKeyLID pairs them by
            /// row index.
            /// </summary>
            public List<string> _oldExposureKeyLID = new List<string>();
            public List<string> _newExposureKeyLID = new List<string>();

            /// <summary>
            /// Image-info IDs collected before and after insert. Nothing in this class reads them
            /// afterwards.
            /// </summary>
            public List<string> _oldExposeImageInfoLID = new List<string>();
            public List<string> _newExposeImageInfoLID = new List<string>();

            /// <summary>
            /// Last result of GetMaxExposeImageInfoLID, reset to 0 at the start of each call.
            /// </summary>
            private int _maxExposeImageInfoLID;

            /// <summary>
            /// View model whose ValueProgBar is incremented once for each inserted patient row.
            /// </summary>
            private RestoreViewModel _restoreViewModel;

        #endregion fields and properties

        #region get function region

            /// <summary>
            /// The target database is always sourcePath\Data\DB\LocalDB.mdb. The connection is
            /// created here but opened only around each query.
            /// </summary>
            public DBAccessor(string sourcePath, RestoreViewModel restoreViewModel)
            {
                _restoreViewModel = restoreViewModel;
                ConsoleDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + sourcePath + @"\Data\DB\LocalDB.mdb;User Id=;Password=;";
                OLEDBConnection = new OleDbConnection(ConsoleDBConnectionString);

                OLEDBCommand = new OleDbCommand();
                OLEDBCommand.Connection = OLEDBConnection;
            }

            /// <summary>
            ///     This function use to Open DB Connection.
            /// </summary>
            private void OpenDBConnection()
            {
                // Opening only when not already open lets nested helpers call this without the
                // second Open throwing.
                if (OLEDBCommand.Connection.State != ConnectionState.Open)
                {
                    OLEDBCommand.Connection.Open();
                }
            }

            /// <summary>
            ///     This function use to Close Datasbase Connection.
            /// </summary>
            private void CloseDBConnection()
            {
                // Closing only an open connection lets helpers call this after another helper has
                // already closed it.
                if (OLEDBCommand.Connection.State == ConnectionState.Open)
                {
                    OLEDBCommand.Connection.Close();
                }
            }

            /// <summary>
            /// Doubles single quotes so the value can sit inside a '...' literal; for example
            /// O'Neil becomes O''Neil. Null passes through unchanged.
            /// </summary>
            private static string EscapeSqlString(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }

            /// <summary>
            /// Wraps a column or table name in square brackets. Names that are null, empty, or
            /// already contain a bracket are rejected with ArgumentException, so the brackets
            /// always enclose the whole name.
            /// </summary>
            private static string QuoteIdentifier(string name)
            {
                if (string.IsNullOrEmpty(name) || name.IndexOf('[') >= 0 || name.IndexOf(']') >= 0)
                {
                    throw new ArgumentException("Invalid identifier: " + name);
                }

                return "[" + name + "]";
            }

            /// <summary>
            /// Appends one positional parameter. OLE DB binds '?' markers by order, so calls must
            /// follow the order of the '?' in the SQL. Null becomes DBNull, and DateTime columns
            /// are bound as OleDbType.Date.
            /// </summary>
            private static void AddInsertParameter(OleDbCommand command, DataColumn column, object value)
            {
                var parameter = command.CreateParameter();
                parameter.Value = value ?? DBNull.Value;
                if (column.DataType == typeof(DateTime))
                {
                    parameter.OleDbType = OleDbType.Date;
                }

                command.Parameters.Add(parameter);
            }

            /// <summary>
            ///     This function use to Restore Patient Datasbase.
            /// </summary>
            public void RestorePatientTableFromLocalDB(string sourcePath)
            {
                // The source file is sourcePath\LocalDB.mdb, one level above where the constructor
                // looks. Its whole PATIENT_TBL is read through a separate connection and then
                // inserted row by row into the target.
                var patientDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + sourcePath + @"\LocalDB.mdb;User Id=;Password=;";
                var patientQuery = "SELECT * FROM PATIENT_TBL";
                SourceDBConnection = new OleDbConnection(patientDBConnectionString);
                SourceDBCommand = new OleDbCommand();
                SourceDBCommand.Connection = SourceDBConnection;
                SourceDBCommand.CommandText = patientQuery;

                var sourcePatientTable = ReadDB(SourceDBCommand);

                RestorePatientDB(sourcePatientTable, "PATIENT_TBL");
            }

            /// <summary>
            /// Runs the caller's query, which must return PATIENT_ID, the three PATIENT_NAME_*
            /// columns, STUDY_DATE, STUDY_TIME, ACCESSION_NO and IMAGE_COUNT. It maps each row to a
            /// Study. DBNull text becomes an empty string and a DBNull count becomes 0.
            /// </summary>
            public ObservableCollection<Study> GetCompletedStudies(string queryString)
            {
                string patientNameString;
                ObservableCollection<Study> studies = new ObservableCollection<Study>();

                var dataTable = new DataTable();
                dataTable.Locale = CultureInfo.InvariantCulture;

                OpenDBConnection();
                OLEDBCommand.CommandText = queryString;

                try
                {
                    // The rows are loaded into a DataTable first so the reader is fully consumed
                    // before the loop runs.
                    var dataReader = OLEDBCommand.ExecuteReader();
                    dataTable.Load(dataReader);
                    
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        patientNameString = string.Empty;

                        var study = new Study();
                        study.PatientID = dataRow["PATIENT_ID"] == DBNull.Value ? string.Empty : dataRow["PATIENT_ID"].ToString();

                        study.PatientNameSingle = dataRow["PATIENT_NAME_SINGLE"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_SINGLE"].ToString();
                        study.PatientNameIdeo = dataRow["PATIENT_NAME_IDEO"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_IDEO"].ToString();
                        study.PatientNamePhono = dataRow["PATIENT_NAME_PHONO"] == DBNull.Value ? string.Empty : dataRow["PATIENT_NAME_PHONO"].ToString();

                        // Joins the non-empty name parts with '=' in the order single,
                        // ideographic, phonetic. For example, an empty single, "A" ideographic and
                        // "B" phonetic give "A=B". When the first two are empty the phonetic part
                        // is used as is, which may be empty.
                        if (!string.IsNullOrEmpty(study.PatientNameSingle))
                        {
                            patientNameString = study.PatientNameSingle;

                            if (!string.IsNullOrEmpty(study.PatientNameIdeo))
                            {
                                patientNameString = patientNameString + "=" + study.PatientNameIdeo;
                            }

                            if (!string.IsNullOrEmpty(study.PatientNamePhono))
                            {
                                patientNameString = patientNameString + "=" + study.PatientNamePhono;
                            }
                        }
                        else if (!string.IsNullOrEmpty(study.PatientNameIdeo))
                        {
                            patientNameString = study.PatientNameIdeo;

                            if (!string.IsNullOrEmpty(study.PatientNamePhono))
                            {
                                patientNameString = patientNameString + "=" + study.PatientNamePhono;
                            }
                        }
                        else
                        {
                            patientNameString = study.PatientNamePhono;
                        }

                        // The joined name overwrites PatientNameSingle, so callers see the
                        // combined form and not the raw column.
                        study.PatientNameSingle = patientNameString;

                        // In .NET custom formats '/' and ':' are replaced by the current culture's
                        // date and time separators, so the text can vary by culture.
                        study.StudyDate = dataRow["STUDY_DATE"] == DBNull.Value ? string.Empty : string.Format("{0:yyyy/MM/dd}", dataRow["STUDY_DATE"]);
                        study.StudyTime = dataRow["STUDY_TIME"] == DBNull.Value ? string.Empty : string.Format("{0:HH:mm:ss}", dataRow["STUDY_TIME"]);
                        study.AccessionNo = dataRow["ACCESSION_NO"] == DBNull.Value ? string.Empty : dataRow["ACCESSION_NO"].ToString();
                        study.ImageCount = dataRow["IMAGE_COUNT"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["IMAGE_COUNT"]);

                        studies.Add(study);
                    }

                    dataReader.Dispose();
                }
                finally
                {
                    CloseDBConnection();
                }

                return studies;
            }

            /// <summary>
            /// Opens the command's own connection directly, so it must be closed on entry; Open on
            /// an already open OleDbConnection throws. The finally block closes it even when the
            /// query fails.
            /// </summary>
            public DataTable ReadDB(OleDbCommand command)
            {
                var dataTable = new DataTable();
                dataTable.Locale = CultureInfo.InvariantCulture;
                command.Connection.Open();

                try
                {
                    var dataReader = command.ExecuteReader();

                    dataTable.Load(dataReader);
                    dataReader.Dispose();
                }
                finally
                {
                    command.Connection.Close();
                }

                return dataTable;
            }

            /// <summary>
            ///     This function use to Restore Patient Database.
            /// </summary>
            public void RestorePatientDB(DataTable PatientTableWrite, string tableName)
            {

                string patientID;
                StringBuilder queryBuilder;
                StringBuilder valueBuilder;
                try
                {
                    foreach (DataRow row in PatientTableWrite.Rows)
                    {
                        patientID = row["PATIENT_ID"].ToString();
                        // This check opens and closes the shared connection itself, so the
                        // connection is closed again when the explicit Open below runs.
                        if (IsPatientIDExists(patientID))
                        {
                            continue;
                        }

                        queryBuilder = new StringBuilder();
                        queryBuilder.Append("INSERT INTO PATIENT_TBL");
                        queryBuilder.Append(" (");

                        valueBuilder = new StringBuilder();
                        valueBuilder.Append("VALUES(");

                        // Parameters from the previous row must be removed, or the '?' markers
                        // would bind to stale values.
                        OLEDBCommand.Parameters.Clear();

                        foreach (DataColumn column in PatientTableWrite.Columns)
                        {
                            // PATIENT_LID is left out of both the column list and the value list.
                            if (column.ColumnName == "PATIENT_LID")
                            {
                                queryBuilder.Append("");
                                valueBuilder.Append("");
                            }
                            else
                            {
                                queryBuilder.Append(QuoteIdentifier(column.ColumnName));
                                queryBuilder.Append(",");

                                // Empty or DBNull values are written as a literal null and get no
                                // parameter, keeping markers and parameters in step. For example,
                                // columns PATIENT_LID, PATIENT_ID, NAME with values 3, "P1", ""
                                // give INSERT INTO PATIENT_TBL ([PATIENT_ID],[NAME])
                                // VALUES(?,null) with one parameter "P1".
                                if (Convert.ToString(row[column.ColumnName]) == string.Empty || Convert.ToString(row[column.ColumnName]) == "" || row[column.ColumnName] == DBNull.Value)
                                {
                                    valueBuilder.Append("null");
                                }
                                else
                                {
                                    valueBuilder.Append("?");
                                    AddInsertParameter(OLEDBCommand, column, row[column.ColumnName]);
                                }
                                valueBuilder.Append(",");
                            }
                        }
                        // Drops the trailing comma left by the loop; this assumes at least one
                        // column besides PATIENT_LID, otherwise it removes the opening parenthesis
                        // instead.
                        valueBuilder = valueBuilder.Remove((valueBuilder.Length - 1), 1);
                        valueBuilder.Append(")");

                        queryBuilder = queryBuilder.Remove((queryBuilder.Length - 1), 1);
                        queryBuilder.Append(") ");
                        queryBuilder.Append(valueBuilder.ToString());

                        OLEDBCommand.Connection.Open();
                        OLEDBCommand.CommandText = queryBuilder.ToString();
                        OLEDBCommand.ExecuteNonQuery();
                        OLEDBCommand.Parameters.Clear();
                        OLEDBCommand.Connection.Close();
                        // Progress advances only for inserted rows; skipped existing patients do
                        // not move the bar.
                        _restoreViewModel.ValueProgBar += 1;

                    }

                    OLEDBCommand.Connection.Close();
                }
                finally
                {
                    OLEDBCommand.Parameters.Clear();
                    OLEDBCommand.Connection.Close();
                }
            }

            /// <summary>
            /// Writes the Table object as XML to filePath. Exceptions are caught and ignored, so
            /// the caller is not told whether the file was written.
            /// </summary>
            public void SerializeToXml(Table xmlObject, string filePath)
            {
                try
                {
                    var xs = new XmlSerializer(typeof(Table));

                    var write = new StreamWriter(filePath);

                    xs.Serialize(write, xmlObject);
                    write.Close();
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// Loads the exported patient table from XML with its schema and picks the row matching
            /// patientLid and patientId. It inserts that row through the data adapter when the
            /// patient ID is not yet present. Only PATIENT_TBL is handled; other table names do
            /// nothing.
            /// </summary>
            public void XMLToPatientDB(string filePath, string tableName, string patientLid, string patientId, string studyId)
            {
                var dataAdapter = new OleDbDataAdapter("SELECT * FROM " + tableName, OLEDBConnection);
                // Creating the command builder attaches it to the adapter, which is how Update
                // obtains its INSERT command.
                var commandBuilder = new OleDbCommandBuilder(dataAdapter);
                var dataSet = new DataSet();
                dataSet.ReadXml(filePath, XmlReadMode.ReadSchema);

                var dataTable = dataSet.Tables[tableName];
                if (tableName== "PATIENT_TBL")
                {
                    var datarow = GetPatientInfoFromPatientXml(dataTable, patientLid, patientId, studyId);
                    // With no matching row, indexing [0] throws IndexOutOfRangeException. Rows
                    // loaded by ReadXml are in the Added state, so Update inserts them.
                    if (!IsPatientIDExists(datarow[0]["PATIENT_ID"].ToString()))
                    {
                        dataAdapter.Update(datarow);
                    }
                }
            }


            /// <summary>
            /// Loads one exported table from XML and inserts it with its foreign keys remapped to
            /// IDs created earlier in the restore. It then records the new IDs for the next table.
            /// Calling it out of the documented order leaves the ID lists empty or stale.
            /// </summary>
            public void XMLToDB(string filePath, string tableName, string studyInstanceID)
            {
                var dataAdapter = new OleDbDataAdapter("SELECT * FROM " + tableName, OLEDBConnection);
                var commandBuilder = new OleDbCommandBuilder(dataAdapter);
                var dataSet = new DataSet();
                dataSet.ReadXml(filePath, XmlReadMode.ReadSchema);

                var dataTable = dataSet.Tables[tableName];

                if (tableName == "PERFORMED_PROCEDURE_STEP_TBL")
                {
                    // The patient LID and status columns are rewritten before Update so the
                    // inserted rows point at the local patient. Old IDs are collected from the XML
                    // and new ones are queried by STUDY_INSTANCE_UID only after the insert.
                    UpdatePerformedProcedureStepTbl(dataTable);
                    dataAdapter.Update(dataSet, tableName);
                    GetOldIDList(dataTable, tableName);
                    GetNewIDList(studyInstanceID, "", null, tableName);
                }

                if (tableName == "PERFORMED_SERIES_SQ_TBL")
                {
                    // Old series IDs are taken before SetNewPerformedLID rewrites
                    // PERFORMED_PS_LID, because GetOldIDList filters on the exported
                    // procedure-step ID.
                    GetOldIDList(dataTable, tableName);
                    var updatedDataTable = SetNewPerformedLID(dataTable);
                    dataAdapter.Update(updatedDataTable);
                    GetNewIDList(string.Empty, _newPerformedPSLID, null, tableName);
                }

                if (tableName == "PERFORMED_CODE_SQ_TBL")
                {
                    GetOldIDList(dataTable, tableName);
                    var updatedDataTable = SetNewPerformedLID(dataTable);
                    dataAdapter.Update(updatedDataTable);
                    GetNewIDList(string.Empty, _newPerformedPSLID, null, tableName);
                }

                if (tableName == "EXPOSURE_KEY_TBL")
                {
                    // No old IDs are collected here. Code-sequence IDs are remapped, and after the
                    // insert the new exposure-key IDs are queried by the new code-sequence IDs.
                    var updatedDataTable = SetNewPerformedCodeSQLID(dataTable);
                    dataAdapter.Update(updatedDataTable);
                    GetNewIDList(string.Empty, string.Empty, _newExposureKeyLID, tableName);
                }

                if (tableName == "EXPOSE_IMAGE_INFO_TBL")
                {
                    // Old exposure-key IDs are collected one per row so SetNewExposureKeyLID can
                    // index them by row. Rows go through a transactional hand-built INSERT rather
                    // than the adapter.
                    GetOldIDList(dataTable, tableName);
                    var updatedDataTable = SetNewExposureKeyLID(dataTable);
                    CreateExposeImageInfoInsertQuery(updatedDataTable);
                    GetNewIDList(string.Empty, string.Empty, _newExposureKeyLID, tableName);
                }

                   
            }

            /// <summary>
            /// Builds a DataTable.Select filter: patientLID is inserted bare as a number and
            /// patientId inside quotes. For example, 7 and A'1 give PATIENT_LID = 7 AND PATIENT_ID
            /// = 'A''1'.
            /// </summary>
            private DataRow[] GetPatientInfoFromPatientXml(DataTable dataTable, string patientLID, string patientId, string studyId)
            {
                var query = "PATIENT_LID = " + patientLID + " AND PATIENT_ID = '" + EscapeSqlString(patientId) + "'";
                return dataTable.Select(query);
            }

            /// <summary>
            /// Inserts every image-info row in one transaction on its own connection, so the rows
            /// are committed together. EXPOSE_IMAGE_INFO_LID is omitted. Other empty values become
            /// a literal null, except ROWS, which is always bound as a parameter.
            /// </summary>
            private void CreateExposeImageInfoInsertQuery(DataTable ExposeImageInfoTable)
            {
                // Disposing the connection rolls back an insert that was not committed.
                using (var DBConnection = new OleDbConnection(ConsoleDBConnectionString))
                {
                    OleDbTransaction dbTransaction = null;
                    DBConnection.Open();
                    var cmd = DBConnection.CreateCommand();
                    dbTransaction = DBConnection.BeginTransaction();

                    foreach (DataRow row in ExposeImageInfoTable.Rows)
                    {
                        var queryBuilder = new StringBuilder();
                        queryBuilder.Append("INSERT INTO ");
                        queryBuilder.Append(QuoteIdentifier(ExposeImageInfoTable.TableName));
                        queryBuilder.Append(" (");

                        cmd.Parameters.Clear();

                        var queryValue = new StringBuilder();
                        queryValue.Append("VALUES(");

                        foreach (DataColumn column in ExposeImageInfoTable.Columns)
                        {
                            if (column.ColumnName == "EXPOSE_IMAGE_INFO_LID")
                            {
                                queryBuilder.Append("");
                                queryValue.Append("");
                            }
                            else if (column.ColumnName != "ROWS")
                            {
                                queryBuilder.Append(QuoteIdentifier(column.ColumnName));
                                queryBuilder.Append(",");

                                if (Convert.ToString(row[column.ColumnName]) == string.Empty || Convert.ToString(row[column.ColumnName]) == "" || row[column.ColumnName] == DBNull.Value)
                                {
                                    queryValue.Append("null");
                                }
                                else
                                {
                                    queryValue.Append("?");
                                    AddInsertParameter(cmd, column, row[column.ColumnName]);
                                }
                                queryValue.Append(",");
                            }
                            else
                            {
                                // ROWS is always parameterized, even when empty; a null value is
                                // sent as DBNull by AddInsertParameter.
                                queryBuilder.Append(QuoteIdentifier(column.ColumnName));
                                queryBuilder.Append(",");
                                queryValue.Append("?");
                                AddInsertParameter(cmd, column, row[column.ColumnName]);
                                queryValue.Append(",");
                            }

                        }
                        queryValue = queryValue.Remove((queryValue.Length - 1), 1);
                        queryValue.Append(")");

                        queryBuilder = queryBuilder.Remove((queryBuilder.Length - 1), 1);
                        queryBuilder.Append(") ");
                        queryBuilder.Append(queryValue.ToString());


                        // A command on a connection with an open transaction must be enlisted in
                        // it before executing.
                        if (dbTransaction != null)
                        {
                            cmd.Transaction = dbTransaction;
                        }

                        cmd.CommandText = queryBuilder.ToString();
                        cmd.ExecuteNonQuery();
                    }

                    // The commit runs only after all rows succeed; an exception skips it, and
                    // disposing the connection discards the inserts.
                    dbTransaction.Commit();
                    DBConnection.Close();
                }
            }

            /// <summary>
            /// Returns true when no procedure step with the exported STUDY_ID exists yet. As a side
            /// effect it sets _studyID and _ppsStatus from the XML.
            /// </summary>
            internal bool IsNewStudy(string filePath, string tableName)
            {
                bool isNew;
                var dataSet = new DataSet();
                dataSet.ReadXml(filePath, XmlReadMode.ReadSchema);

                var dataTable = dataSet.Tables[tableName];
                GetStudyID(dataTable);

                OpenDBConnection();
                OleDbDataReader dataReader;
                // The reader must be closed before CloseDBConnection, and this method opens and
                // closes the shared connection itself.
                var query = "SELECT STUDY_ID FROM PERFORMED_PROCEDURE_STEP_TBL WHERE STUDY_ID = '" + EscapeSqlString(_studyID) + "'";
                OLEDBCommand.CommandText = query;
                OLEDBCommand.CommandType = CommandType.Text;
                dataReader = OLEDBCommand.ExecuteReader();

                if (dataReader.HasRows)
                {
                    isNew = false;
                }
                else
                {
                    isNew = true;
                }

                dataReader.Close();
                CloseDBConnection();
                return isNew;
            }

            /// <summary>
            /// Returns whether PATIENT_TBL already holds patientID. If the query throws, the
            /// exception is caught and false is returned, so the row is treated as new.
            /// </summary>
            private bool IsPatientIDExists(string patientID)
            {
                bool exists = false;

                try
                {
                    OpenDBConnection();
                    OleDbDataReader dataReader;
                    var query = "SELECT PATIENT_ID FROM PATIENT_TBL WHERE PATIENT_ID = '" + EscapeSqlString(patientID) + "'";
                    OLEDBCommand.CommandText = query;
                    OLEDBCommand.CommandType = CommandType.Text;
                    dataReader = OLEDBCommand.ExecuteReader();
                    if (dataReader.HasRows)
                    {
                        exists = true;
                    }
                    else
                    {
                        exists = false;
                    }

                    dataReader.Close();
                    return exists;

                }
                catch (System.Exception)
                {
                }
                finally
                {
                    CloseDBConnection();
                }
                
                return exists;

            }

            /// <summary>
            /// Scans every row, so the last row's STUDY_ID and STATUS win. A DBNull STATUS makes
            /// Convert.ToInt16 throw InvalidCastException, and a value above 32767 throws
            /// OverflowException.
            /// </summary>
            private void GetStudyID(DataTable dataTable)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (column.ColumnName == "STUDY_ID")
                        {
                            _studyID = row["STUDY_ID"].ToString();
                        }
                        if (column.ColumnName == "STATUS")
                        {
                            _ppsStatus = Convert.ToInt16(row["STATUS"]);
                        }

                    }
                }
            }

            /// <summary>
            /// Prepares procedure-step rows for insert. For each row it looks up the local
            /// PATIENT_LID by PATIENT_ID, resets PRINT_STATUS, PRINT_OUTPUT_STATUS and
            /// MEDIA_OUTPUT_STATUS to 0, and stamps UPDATETIME with the current time.
            /// </summary>
            private DataTable UpdatePerformedProcedureStepTbl(DataTable dataTable)
            {
                _patientLID = string.Empty;
                string patientID;
                foreach (DataRow row in dataTable.Rows)
                {
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (column.ColumnName == "PATIENT_ID")
                        {
                            patientID = row[column.ColumnName].ToString();
                            GetNewPatientLID(patientID);
                        }
                        if (column.ColumnName == "PRINT_STATUS" || column.ColumnName == "PRINT_OUTPUT_STATUS" || column.ColumnName == "MEDIA_OUTPUT_STATUS")
                        {
                            row[column.ColumnName] = 0;
                        }
                        if (column.ColumnName == "UPDATETIME")
                        {
                            row["UPDATETIME"] = System.DateTime.Now;
                        }
                    }
                    // _patientLID is cleared only once before the loop. A lookup that throws
                    // therefore leaves the previous row's value here, while a lookup that finds
                    // nothing yields an empty string.
                    row["PATIENT_LID"] = _patientLID;
                }
                return dataTable;
            }

            /// <summary>
            /// ExecuteScalar returns null when no patient matches, and Convert.ToString turns that
            /// into an empty string. Exceptions are caught, leaving _patientLID unchanged.
            /// </summary>
            private void GetNewPatientLID(string patientID)
            {
                var query = string.Empty;

                try
                {
                    OpenDBConnection();
                    query = "SELECT PATIENT_LID FROM PATIENT_TBL WHERE PATIENT_ID = '" + EscapeSqlString(patientID) + "'";
                    OLEDBCommand.CommandText = query;
                    OLEDBCommand.CommandType = CommandType.Text;
                    _patientLID = Convert.ToString(OLEDBCommand.ExecuteScalar());
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    CloseDBConnection();
                }
            }

            /// <summary>
            /// Rewrites PERFORMED_PS_LID from the exported value to the database value, but only in
            /// rows equal to _oldPerformedPSLID. It sets PPS_SERIES_STATUS to 203 and UPDATETIME to
            /// now in every row.
            /// </summary>
            private DataTable SetNewPerformedLID(DataTable dataTable)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (column.ColumnName == "PERFORMED_PS_LID" && row["PERFORMED_PS_LID"].ToString() == _oldPerformedPSLID)
                        {
                            row["PERFORMED_PS_LID"] = _newPerformedPSLID;
                        }
                        if (column.ColumnName == "PPS_SERIES_STATUS")
                        {
                            row[column.ColumnName] = 203;
                        }
                        if (column.ColumnName == "UPDATETIME")
                        {
                            row[column.ColumnName] = DateTime.Now;
                        }
                    }
                }
                return dataTable;
            }

            /// <summary>
            /// Replaces each row's PERFORMED_CODE_SQ_LID with the database ID at the same index as
            /// its exported ID. The database list must be at least as long as the exported one.
            /// </summary>
            private DataTable SetNewPerformedCodeSQLID(DataTable dataTable)
            {
                // When the counts match, row i is compared only with old ID i. A row whose ID
                // differs from that entry is left unchanged.
                if (dataTable.Rows.Count == _oldPerformedCodeSQLID.Count)
                {
                    int i = 0;
                    foreach (DataRow row in dataTable.Rows)
                    {
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (column.ColumnName == "PERFORMED_CODE_SQ_LID" && row["PERFORMED_CODE_SQ_LID"].ToString() == _oldPerformedCodeSQLID[i])
                            {
                                row["PERFORMED_CODE_SQ_LID"] = _newPerformedCodeSQLID[i];
                                break;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    // Otherwise each row's ID is searched in the whole old list. For example, old
                    // [10,11], new [20,21] and rows 11,10,11 become 21,20,21. IDs not found stay
                    // as exported.
                    foreach (DataRow row in dataTable.Rows)
                    {
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (column.ColumnName == "PERFORMED_CODE_SQ_LID")
                            {
                                int j = 0;
                                foreach (string oldPerformedCodeSQLID in _oldPerformedCodeSQLID)
                                {
                                    if (row["PERFORMED_CODE_SQ_LID"].ToString() == oldPerformedCodeSQLID)
                                    {
                                        row["PERFORMED_CODE_SQ_LID"] = _newPerformedCodeSQLID[j];
                                        break;
                                    }
                                    j++;
                                }
                            }
                        }
                    }
                }
                return dataTable;
            }

            /// <summary>
            /// Rewrites exposure-key and series foreign keys in image-info rows and resets their
            /// output and reading statuses. Index i walks the rows in step with _oldExposureKeyLID
            /// and _newExposureKeyLID.
            /// </summary>
            private DataTable SetNewExposureKeyLID(DataTable dataTable)
            {
                int i = 0;

                foreach (DataRow row in dataTable.Rows) //Rows
                {
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (column.ColumnName == "EXPOSURE_KEY_LID" && row["EXPOSURE_KEY_LID"].ToString() == _oldExposureKeyLID[i])
                        {
                            row[column.ColumnName] = _newExposureKeyLID[i];
                        }

                        if (column.ColumnName == "PERFORMED_SERIES_SQ_LID")
                        {
                            // IndexOf returns -1 for a series ID that was not recorded, and
                            // indexing the new list with -1 throws ArgumentOutOfRangeException.
                            var index = _oldPerformedSeriesSQLID.IndexOf(row["PERFORMED_SERIES_SQ_LID"].ToString());
                            row["PERFORMED_SERIES_SQ_LID"] = _newPerformedSeriesSQLID[index];
                        }

                        // && binds tighter than ||, so READING_STATUS is zeroed only when it
                        // equals 1, while HOST_OUTPUT_STATUS and IMAGER_OUTPUT_STATUS are always
                        // zeroed. Equals(1) on the boxed cell is true only when the stored value
                        // is an Int32 equal to 1.
                        if (column.ColumnName == "READING_STATUS" && row["READING_STATUS"].Equals(1) || 
                            (column.ColumnName == "HOST_OUTPUT_STATUS" || column.ColumnName == "IMAGER_OUTPUT_STATUS"))
                        {
                            row[column.ColumnName] = 0;
                        }

                        // A READING_STATUS of 3 becomes 2. A value of 1 was already changed to 0
                        // above, so it never reaches this check.
                        if (column.ColumnName == "READING_STATUS" && row["READING_STATUS"].Equals(3))
                        {
                            row[column.ColumnName] = 2;
                        }

                        if (column.ColumnName == "UPDATETIME")
                        {
                            row[column.ColumnName] = DateTime.Now;
                        }
                    }
                    i++;
                }
                return dataTable;
            }

            /// <summary>
            /// Returns the largest EXPOSE_IMAGE_INFO_LID. On an empty table MAX returns DBNull,
            /// Convert.ToInt16 throws, and the catch leaves 0; a value above 32767 also ends in 0.
            /// </summary>
            private int GetMaxExposeImageInfoLID()
            {
                string query = string.Empty;
                _maxExposeImageInfoLID = 0;
                try
                {
                    OpenDBConnection();
                    query = "SELECT MAX(EXPOSE_IMAGE_INFO_LID) FROM EXPOSE_IMAGE_INFO_TBL";
                    OLEDBCommand.CommandText = query;
                    OLEDBCommand.CommandType = CommandType.Text;
                    _maxExposeImageInfoLID = Convert.ToInt16(OLEDBCommand.ExecuteScalar());
                    return _maxExposeImageInfoLID;
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    CloseDBConnection();
                }
                return _maxExposeImageInfoLID;
            }

            /// <summary>
            /// Records exported IDs from an XML table before its rows are remapped. For the
            /// procedure step only the last row's PERFORMED_PS_LID is kept. Series and code IDs are
            /// kept only from rows of that step. For image info, every row's exposure key and LID
            /// are kept.
            /// </summary>
            private void GetOldIDList(DataTable dataTable, string tableName)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // Rows 
                    foreach (DataColumn column in dataTable.Columns) //Column
                    {
                        switch (tableName)
                        {
                            case "PERFORMED_PROCEDURE_STEP_TBL":
                                if (column.ColumnName == "PERFORMED_PS_LID")
                                {
                                    _oldPerformedPSLID = row["PERFORMED_PS_LID"].ToString();
                                }
                                break;
                            case "PERFORMED_SERIES_SQ_TBL":
                                // Reading row["PERFORMED_PS_LID"] requires that column in the
                                // series and code tables; the check runs once per column, but only
                                // the matching column adds an entry.
                                if (column.ColumnName == "PERFORMED_SERIES_SQ_LID" && row["PERFORMED_PS_LID"].ToString() == _oldPerformedPSLID)
                                {
                                    _oldPerformedSeriesSQLID.Add(row["PERFORMED_SERIES_SQ_LID"].ToString());
                                }
                                break;
                            case "PERFORMED_CODE_SQ_TBL":
                                if (column.ColumnName == "PERFORMED_CODE_SQ_LID" && row["PERFORMED_PS_LID"].ToString() == _oldPerformedPSLID)
                                {
                                    _oldPerformedCodeSQLID.Add(row["PERFORMED_CODE_SQ_LID"].ToString());
                                }
                                break;
                            case "EXPOSE_IMAGE_INFO_TBL":
                                if (column.ColumnName == "EXPOSURE_KEY_LID")
                                {
                                    _oldExposureKeyLID.Add(row["EXPOSURE_KEY_LID"].ToString());
                                }

                                if (column.ColumnName == "EXPOSE_IMAGE_INFO_LID")
                                {
                                    _oldExposeImageInfoLID.Add(row["EXPOSE_IMAGE_INFO_LID"].ToString());
                                }
                                break;
                        }

                    }
                }
            }

            /// <summary>
            /// Queries the IDs the database now holds for the table just inserted and appends them
            /// to the matching field; for the procedure step it overwrites _newPerformedPSLID.
            /// Exceptions are caught and leave the lists as they were.
            /// </summary>
            private void GetNewIDList(string studyInstanceID, string newPerformedPSLID, List<string> newExposureKeyLID, string tableName)
            {
                OleDbDataReader dataReader;
                var query = string.Empty;
                try
                {
                    var querystr = new StringBuilder();
                    OpenDBConnection();

                    if (tableName == "PERFORMED_PROCEDURE_STEP_TBL")
                    {
                        query = "SELECT PERFORMED_PS_LID FROM PERFORMED_PROCEDURE_STEP_TBL WHERE STUDY_INSTANCE_UID = '" + EscapeSqlString(studyInstanceID) + "'";
                    }
                    else if (tableName == "PERFORMED_SERIES_SQ_TBL")
                    {
                        // newPerformedPSLID is inserted without quotes as a numeric literal; an
                        // empty value produces invalid SQL, which the catch absorbs.
                        query = "SELECT PERFORMED_SERIES_SQ_LID FROM PERFORMED_SERIES_SQ_TBL WHERE PERFORMED_PS_LID = " + newPerformedPSLID;
                    }
                    else if (tableName == "PERFORMED_CODE_SQ_TBL")
                    {
                        query = "SELECT PERFORMED_CODE_SQ_LID FROM PERFORMED_CODE_SQ_TBL WHERE PERFORMED_PS_LID = " + newPerformedPSLID;
                    }
                    else if (tableName == "EXPOSURE_KEY_TBL")
                    {
                        // Builds an IN list. For example, [5,7] gives "5 ,7 ," and then "5 ,7  )"
                        // after trimming and closing, so the query ends in (5 ,7  ). An empty list
                        // makes Remove(-1, 1) throw, the catch absorbs it, and no IDs are added.
                        foreach (string performedCodeSQLID in _newPerformedCodeSQLID)
                        {
                            querystr.Append(performedCodeSQLID);
                            querystr.Append(" ,");                       
                        }
                        querystr.Remove((querystr.Length - 1), 1);
                        querystr.Append(" )");
                            
                        query = "SELECT EXPOSURE_KEY_LID FROM EXPOSURE_KEY_TBL WHERE PERFORMED_CODE_SQ_LID in (" + querystr;

                    }
                    else
                    {
                        // The same list building applies to the exposure-key IDs passed in, which
                        // callers pass as _newExposureKeyLID. A null or empty list ends in the
                        // catch with nothing added.
                        foreach (string exposureKeyLID in newExposureKeyLID)
                        {
                            querystr.Append(exposureKeyLID);
                            querystr.Append(" ,");                        
                        }
                        querystr.Remove((querystr.Length - 1), 1);
                        querystr.Append(" )");
                            
                        query = "SELECT EXPOSE_IMAGE_INFO_LID FROM EXPOSE_IMAGE_INFO_TBL WHERE EXPOSURE_KEY_LID in (" + querystr;
                    }
                    OLEDBCommand.CommandText = query;
                    OLEDBCommand.CommandType = CommandType.Text;
                    dataReader = OLEDBCommand.ExecuteReader();

                    // Rows are appended in the order the database returns them. The position-based
                    // matching in the Set* methods depends on that order lining up with the
                    // exported order.
                    while (dataReader.Read())
                    {
                        if (tableName == "PERFORMED_PROCEDURE_STEP_TBL")
                        {
                            _newPerformedPSLID = dataReader.GetValue(0).ToString();
                        }
                        else if (tableName == "PERFORMED_SERIES_SQ_TBL")
                        {
                            _newPerformedSeriesSQLID.Add(dataReader.GetValue(0).ToString());
                        }
                        else if (tableName == "PERFORMED_CODE_SQ_TBL")
                        {
                            _newPerformedCodeSQLID.Add(dataReader.GetValue(0).ToString());
                        }
                        else if (tableName == "EXPOSURE_KEY_TBL")
                        {
                            _newExposureKeyLID.Add(dataReader.GetValue(0).ToString());
                        }
                        else if (tableName == "EXPOSE_IMAGE_INFO_TBL")
                        {
                            _newExposeImageInfoLID.Add(dataReader.GetValue(0).ToString());
                        }
                    }
                    dataReader.Close();
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    CloseDBConnection();
                }
            }

        #endregion get function region
    }
}
