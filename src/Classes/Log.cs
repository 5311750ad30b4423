/*
 * Writes timestamped log lines to files in a logs folder under the user's application data folder.
 * One shared Log comes from GetLog. Its constructor opens a file named after its start time, and
 * WriteLogEntry starts a new file once logsize passes DEFAULT_LOG_SIZE. Info, Warning, Error and
 * Debug check the configured LogLevel before writing. ClearLogs, CompressLogs and ReadDeleted
 * close the current writer and start a new file, and LogDeleted and ReadDeleted keep sync entries
 * in .del files in the same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using OutlookAddInCalsafen.Helpers;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace OutlookAddInCalsafen.Classes
{
    class Log: IDisposable
    {
        private static Log log;
        StreamWriter file;
        StreamWriter fileDeleted;
        string logdir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        string filename = "BRAVITRO.OutlookAddInCalsafen";
        string logfile;
        long logsize;
        /// <summary>
        /// The rotation threshold in characters, compared with logsize, which adds each line's
        /// Length rather than its encoded byte count, and leaves out the line break.
        /// </summary>
        long DEFAULT_LOG_SIZE = 2097152;

        string deletedfile = "";

        public static Log GetLog()
        {
            if (log == null)
            {
                log = new Log();
            }
            return log;
        }

        public Log()
        {
            logsize = 0;
            
            logdir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd(Path.DirectorySeparatorChar)
               + Path.DirectorySeparatorChar + "BRAVITRO.OutlookAddInCalsafen" + Path.DirectorySeparatorChar + "logs"
               + Path.DirectorySeparatorChar;

            // The millisecond timestamp gives each started file its own name; because the writer
            // appends, a file with an existing name would be continued rather than replaced.
            logfile = logdir + filename + "_" + DateTime.Now.ToString("yyyy_MM_dd_HHmmss_fff") + ".log";
            
            // nutne pro archivaci logu
            new FileInfo(logfile).Directory.Create();
            
            file = new StreamWriter(logfile, true);

            string VersionText = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            string txt = string.Format("{0}, Verze {1}", "BRAVITRO.OutlookAddInCalsafen", VersionText);
            // This name and version header is written only here, not after rotation, and it skips
            // the LogLevel check because it calls WriteLogEntry directly.
            WriteLogEntry("INFO", txt);
            txt = "=======================================";
            WriteLogEntry("INFO", txt);

        }

        public void Dispose()
        {
            file.Flush();
            file.Close();
        }

        public string GetLogDir()
        {
            return logdir;
        }

        /// <summary>
        /// Contains no await, so the work runs synchronously and the returned task is already
        /// complete. The first failure ends the loop, is logged, and yields false, while files
        /// deleted before it stay deleted.
        /// </summary>
        internal async Task<bool> ClearOldLogs(int DaysToHold)
        {
            try
            {
                string[] files = System.IO.Directory.GetFiles(logdir);

                foreach (string s in files)
                {
                    FileInfo f = new FileInfo(s);
                    // Deletes files last accessed more than DaysToHold days ago, using last access
                    // time, not last write time.
                    if (f.LastAccessTime < DateTime.Now.AddDays(-DaysToHold))
                        f.Delete();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes every file in the log folder, .del files included, after closing the writer so
        /// the current log file can be deleted too.
        /// </summary>
        public bool ClearLogs()
        {
            try
            {
                var info = new DirectoryInfo(logdir);

                file.Flush();
                file.Close();
                logsize = 0;

                // Inside this loop, file is the FileInfo loop variable, which hides the writer
                // field; after the loop, the name refers to the field again.
                foreach (var file in info.GetFiles())
                {
                    file.Delete();
                }
                logfile = logdir + filename + "_" + DateTime.Now.ToString("yyyy_MM_dd_HHmmss_fff") + ".log";
                file = new StreamWriter(logfile, true);
                return true;
            }
            catch (Exception ex)
            {
                // The log closed above is opened again, so the error and later entries are written.
                file = new StreamWriter(logfile, true);
                GetLog().Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Zips every file in the log folder, including the just-closed current log, and leaves the
        /// files in place. ZipFile.Open is outside the try: if it throws, for example because
        /// ArchiveName already exists in Create mode, the exception reaches the caller with the
        /// writer still open.
        /// </summary>
        public bool CompressLogs(string ArchiveName)
        {
            var zip = ZipFile.Open(ArchiveName, ZipArchiveMode.Create);
            var info = new DirectoryInfo(logdir);

            file.Flush();
            file.Close();
            logsize = 0;

            try
            {
                foreach (var file in info.GetFiles())
                {
                    zip.CreateEntryFromFile(file.FullName, file.Name, CompressionLevel.Optimal);
                }
                zip.Dispose();

                logfile = logdir + filename + "_" + DateTime.Now.ToString("yyyy_MM_dd_HHmmss_fff") + ".log";
                file = new StreamWriter(logfile, true);
                return true;
            }
            catch (Exception ex)
            {
                // The archive is closed and the log closed above opened again, so the error is written.
                zip.Dispose();
                file = new StreamWriter(logfile, true);
                GetLog().Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Callers leave out the last three arguments; the Caller attributes fill them with the
        /// calling member, source file and line.
        /// </summary>
        public void Info(string text, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (OutlookAddInCalsafenConfig.ConfigInstance.LogLevel >= (int)LogLevels.INFO)
            {
                this.WriteLogEntry("INFO", text, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void Warning(string text, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (OutlookAddInCalsafenConfig.ConfigInstance.LogLevel >= (int)LogLevels.WARNING)
            {
                this.WriteLogEntry("WARN", text, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void Error(Exception exception, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Writes two entries, the message and then the stack trace; an exception that was
            // never thrown has a null StackTrace, which leaves just "STACK_TRACE: ".
            if (OutlookAddInCalsafenConfig.ConfigInstance.LogLevel >= (int)LogLevels.ERROR)
            {
                this.WriteLogEntry("ERRO", exception.Message, memberName, sourceFilePath, sourceLineNumber);
                this.WriteLogEntry("ERRO", "STACK_TRACE: " + exception.StackTrace, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void Debug(string text, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (OutlookAddInCalsafenConfig.ConfigInstance.LogLevel >= (int)LogLevels.DEBUG)
            {
                this.WriteLogEntry("DEBUG", text, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void WriteLogEntry(string LogType, string text, string memberName = "",
            string sourceFilePath = "",
            int sourceLineNumber = 0)
        {
            // The size is checked before writing, so a file can end one entry over the limit.
            if (logsize > DEFAULT_LOG_SIZE)
            {
                file.Flush();
                file.Close();
                logsize = 0;
                logfile = logdir + filename + "_" + DateTime.Now.ToString("yyyy_MM_dd_HHmmss_fff") + ".log";
                file = new StreamWriter(logfile, true);
            }
            string FileName = Path.GetFileName(sourceFilePath);

            // Frame 1 is Info, Warning, Error or Debug in this class; frame 2 is the original caller.
            Type t = new StackFrame(2).GetMethod().DeclaringType;
            // When WriteLogEntry is called directly, as in the constructor, frame 2 is the
            // caller's caller. A method of a nested type is reported under its enclosing type's
            // name.
            string callingTypeName = (t.DeclaringType != null ? t.DeclaringType.FullName : t.FullName);

            string lineNumber = Convert.ToString(sourceLineNumber);

            // Gives a timestamp and then, for example, "INFO: Ns.Type(File.cs).Member(42);
            // text", with three spaces before the text.
            string logText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")
                + " " + LogType + ": " + callingTypeName + "(" + FileName + ")." + memberName + "(" + lineNumber + ");   " + text;
            file.WriteLine(logText);
            logsize += logText.Length;
            // Flushing after every line puts each entry into the file even if Dispose is never
            // called.
            file.Flush();
        }

        /// <summary>
        /// Opens, writes and closes its own writer on each call, leaving the main writer and
        /// logsize alone. SyncStatus is written by its enum name, which ReadDeleted compares with
        /// "DELETED_OUTLOOK".
        /// </summary>
        public void LogDeleted(DateTime LastSyncTime, SyncAktivita syncAktivita)
        {
            // One .del file per sync time; entries with the same LastSyncTime append to the same
            // file. Line format: status; calsafen_id; calsafen_status.
            deletedfile = logdir + filename + "_" + LastSyncTime.ToString("yyyyMMdd_HHmmss") + ".del";
            fileDeleted = new StreamWriter(deletedfile, true);
            string txt = string.Format("{0}; {1}; {2}", syncAktivita.SyncStatus.ToString(), syncAktivita.calsafen_id, syncAktivita.calsafen_status);
            fileDeleted.WriteLine(txt);
            fileDeleted.Flush();
            fileDeleted.Close();
        }

        /// <summary>
        /// Reads every .del file in the log folder and leaves them in place, so a later call
        /// returns the same entries again. The extension test is case-sensitive, so files ending in
        /// .DEL are skipped.
        /// </summary>
        public List<SyncAktivita> ReadDeleted()
        {
            List<SyncAktivita> list = new List<SyncAktivita>();
            var info = new DirectoryInfo(logdir);

            try
            {
                foreach (var file in info.GetFiles())
                {
                    if (file.Extension.Equals(".del"))
                    {
                        using (StreamReader reader = file.OpenText())
                        {
                            string row = "";
                            while ((row = reader.ReadLine()) != null)
                            {
                                // LogDeleted writes "a; b; c": the parts are trimmed.
                                string[] items = Array.ConvertAll(row.Split(';'), part => part.Trim());
                                SyncAktivita syncAktivita = new SyncAktivita();
                                // Only DELETED_OUTLOOK is mapped; any other text leaves SyncStatus
                                // at its default.
                                if (items[0].Equals("DELETED_OUTLOOK"))
                                    syncAktivita.SyncStatus = SyncStatusTypes.DELETED_OUTLOOK;
                                long calsafen_id;
                                // If parsing fails, calsafen_id is 0.
                                long.TryParse(items[1], out calsafen_id);
                                syncAktivita.calsafen_id = calsafen_id;
                                // A line with fewer than two semicolons throws at items[1] or
                                // items[2]; the catch logs it and returns the entries read so far,
                                // without starting a new log file.
                                syncAktivita.calsafen_status = items[2];
                                list.Add(syncAktivita);
                            }
                        }
                    }
                }
                // The current log is closed before the new one is started.
                file.Close();
                logsize = 0;
                logfile = logdir + filename + "_" + DateTime.Now.ToString("yyyy_MM_dd_HHmmss_fff") + ".log";
                file = new StreamWriter(logfile, true);
            }
            catch (Exception ex)
            {
                this.Error(ex);
            }
            return list;
        }
    }
}
