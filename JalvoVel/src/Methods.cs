/*
 * Keeps a local standards folder in step with an FTP mirror, working through lists shared on
 * MainWindow.MyGlobals. On the server side, FilesinFTP lists the server into curFTPList,
 * getFTPSyncMetadata loads the saved listing into prevFTPMetaData, and getFTPchanges sorts the
 * differences into AddedItems, UpdatedItems and DeletedItems. On the local side, getchangedfiles
 * scans the local folder against FileSyncMetaData and records local edits in RevertedFiles.
 * applysync then undoes those local edits and applies the server differences, logging each outcome
 * to LogFile and keeping prevFTPMetaData current. Records are tilde-separated strings, and many
 * methods catch exceptions and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using WinSCP;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32.TaskScheduler;

namespace JalvoVel
{
    /// <summary>
    /// Mixes static helpers with instance methods; the instance methods have no fields of their own
    /// and share state only through MainWindow.MyGlobals.
    /// </summary>
    class Methods
    {
        /// <summary>
        /// Decides from the text alone whether a path names a file: it needs a dot, and the text
        /// after the last dot must not parse as an integer. For "a/b.txt" the tail is "txt", so the
        /// result is true; for "v1.2/" the slash becomes a backslash and is dropped, the tail is
        /// "2", so the result is false; a path with no dot is false.
        /// </summary>
        public static bool isFile(string strPath)
        {
            if (strPath.Contains('.'))
            {
                strPath = strPath.Replace('/', '\\');
                if (strPath.Substring(strPath.Length - 1) == "\\")
                {
                    strPath = strPath.Substring(0, strPath.Length - 1);
                }
                int intIndex = strPath.LastIndexOf('.');
                strPath = strPath.Substring(intIndex + 1);
                int num = 0;
                bool result = Int32.TryParse(strPath, out num);
                if (result == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the first line of StandardsDir.txt only if that folder exists. Otherwise it
        /// returns the marker "MissingFile" when there is no such file, or "DirDoesNotExist" when
        /// the folder is missing or the file is empty (lines[0] then throws). strSyncDIR is joined
        /// by plain concatenation, so it must end with a separator.
        /// </summary>
        public static string getStandardsDir(string strSyncDIR)
        {
            Boolean blndt = File.Exists(strSyncDIR + "StandardsDir.txt");
            if (blndt == true)
            {
                string[] lines = File.ReadAllLines(strSyncDIR + "StandardsDir.txt");
                try
                {
                    if (Directory.Exists(lines[0]))
                    {
                        return lines[0];
                    }
                    else
                    {
                        return "DirDoesNotExist";
                    }
                }
                catch (Exception)
                {
                    return "DirDoesNotExist";
                }
            }
            else
            {
                return "MissingFile";
            }
        }
        /// <summary>
        /// Tests writability by creating a randomly named file with DeleteOnClose. It returns true
        /// when the file was created and then vanished once the stream closed, and false when
        /// creation threw or the file was still present afterwards.
        /// </summary>
        public bool IsDirWritable(string dirPath)
        {
            try
            {
                string testFilePath = Path.Combine(dirPath, Path.GetRandomFileName());
                using (File.Create(testFilePath, 1, FileOptions.DeleteOnClose)) { }
                if (File.Exists(testFilePath) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Walks the FTP tree breadth first from FTPPath and appends one record per entry to
        /// curFTPList, in the form path~LastWriteTime~File or path~LastWriteTime~Folder.
        /// foldersToGo acts as a queue: the head is listed, its subfolders are appended with a
        /// trailing slash, and then the head is removed. FTPPath should end with "/" because names
        /// are joined to it directly. On any exception the method returns false, and curFTPList
        /// keeps whatever records were already added.
        /// </summary>
        public bool FilesinFTP(string FTPPath)
        {
            try
            {
                // Setup session options
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Ftp,
                    HostName = "ftp.standards-mirror.example",
                    UserName = "anonymous",
                };

                // One session is opened and reused for every directory listing in the walk.
                using (Session session = new Session())
                {
                    session.Open(sessionOptions);
                    List<string> foldersToGo = new List<string>();
                    foldersToGo.Add(FTPPath);
                    do
                    {
                        RemoteDirectoryInfo directoryInfo = session.ListDirectory(foldersToGo[0]);
                        foreach (RemoteFileInfo fileInfo in directoryInfo.Files)
                        {
                            // Skipping the parent-directory entry keeps the walk from climbing
                            // back up and revisiting folders.
                            if (fileInfo.Name == "..")
                                continue;

                            // Only '-' counts as a regular file; every other entry type is queued
                            // and recorded as a folder.
                            if (fileInfo.FileType == '-')
                            {
                                //File
                                MainWindow.MyGlobals.curFTPList.Add(foldersToGo[0] + fileInfo.Name + "~" + fileInfo.LastWriteTime + "~File");
                            }
                            else
                            {
                                //Folder
                                foldersToGo.Add(foldersToGo[0] + fileInfo.Name + "/");
                                // foldersToGo[0] is still the folder being listed, because the new
                                // subfolder went on the end; the folder's own record carries no
                                // trailing slash.
                                MainWindow.MyGlobals.curFTPList.Add(foldersToGo[0] + fileInfo.Name + "~" + fileInfo.LastWriteTime + "~Folder");
                            }
                        }
                        // The head is removed only after all its entries are processed, which
                        // keeps foldersToGo[0] valid for the joins above.
                        foldersToGo.RemoveAt(0);

                    } while (foldersToGo.Count > 0);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces prevFTPMetaData with the saved server listing, one record per line. The
        /// backslash is added here, so syncFilesLocation is expected without a trailing separator;
        /// on a missing or unreadable file it returns false and leaves the global untouched.
        /// </summary>
        public bool getFTPSyncMetadata()
        {
            try
            {
                string[] lines = File.ReadAllLines(MainWindow.MyGlobals.syncFilesLocation + "\\FTPSyncMetadata.txt");
                MainWindow.MyGlobals.prevFTPMetaData = new List<string>(lines);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Works the same way as getFTPSyncMetadata, but loads the saved local-folder listing into
        /// FileSyncMetaData.
        /// </summary>
        public bool getFileSyncMetaData()
        {
            try
            {
                string[] lines = File.ReadAllLines(MainWindow.MyGlobals.syncFilesLocation + "\\FileSyncMetaData.txt");
                MainWindow.MyGlobals.FileSyncMetaData = new List<string>(lines);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the earlier log into LogFile, so the entries applysync adds follow the existing
        /// ones.
        /// </summary>
        public bool getLogFile()
        {
            try
            {
                string[] lines = File.ReadAllLines(MainWindow.MyGlobals.syncFilesLocation + "\\SyncLog.txt");
                MainWindow.MyGlobals.LogFile = new List<string>(lines);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Fetches the standards archive into StandardsLocation, extracts it there and deletes the
        /// archive. StandardsLocation must end with a backslash, since "Standards.zip" is appended
        /// to it directly, and the false argument leaves the remote copy in place.
        /// ExtractToDirectory throws if an extracted file already exists; in that case the method
        /// returns false and the archive stays on disk.
        /// </summary>
        public bool initialDownload()
        {
            try
            {
                // Setup session options
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Ftp,
                    HostName = "ftp.standards-mirror.example",
                    UserName = "anonymous",
                };

                using (Session session = new Session())
                {
                    // Connect
                    session.Open(sessionOptions);

                    //Downloads the NORVERIO Standards archive and extracts it
                    string NorverioStandards = "pub/CADD/CADDSync/ODOTcadd/Standards.zip";
                    string localPath = MainWindow.MyGlobals.StandardsLocation;
                    // Forward slashes in the configured location become backslashes before the
                    // archive name is appended.
                    localPath = localPath.Replace('/', '\\');

                    TransferOptions transferOptions = new TransferOptions();
                    // Binary mode keeps the archive bytes unaltered, whereas an FTP text transfer
                    // may rewrite line endings.
                    transferOptions.TransferMode = TransferMode.Binary;
                    TransferOperationResult transferResult;
                    transferResult =
                        session.GetFiles(NorverioStandards, localPath, false, transferOptions);

                    // Throw on any error
                    transferResult.Check();

                    System.IO.Compression.ZipFile.ExtractToDirectory(localPath + "Standards.zip", localPath);
                    File.Delete(localPath + "Standards.zip");
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }        
        /// <summary>
        /// Downloads one remote file to its matching place under StandardsLocation: the FTPLoc text
        /// is swapped for StandardsLocation, then slashes become backslashes. For example, with
        /// FTPLoc "pub/std/" and StandardsLocation "C:\Std\", "pub/std/a/b.txt" maps to
        /// "C:\Std\a\b.txt". No local folder is created here.
        /// </summary>
        public bool downloadFTPFile(string FTPFilePath)
        {
            try
            {
                // Setup session options
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Ftp,
                    HostName = "ftp.standards-mirror.example",
                    UserName = "anonymous",
                };

                using (Session session = new Session())
                {
                    // Connect
                    session.Open(sessionOptions);

                    //Downloads Reverts NORVERIO Standards files Back to defaults
                    string localPath = FTPFilePath.Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                    localPath = localPath.Replace('/', '\\');

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;
                    TransferOperationResult transferResult;
                    transferResult =
                        session.GetFiles(FTPFilePath, localPath, false, transferOptions);

                    // Throw on any error
                    transferResult.Check();
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Downloads a zip to localPath + "WMSFiles.zip", extracts it into localPath with
        /// SharpZipLib's FastZip, then deletes the zip. The two try blocks keep download failure
        /// apart from extract failure, though both return false; a failed extract leaves the zip in
        /// place. localPath must end with a separator.
        /// </summary>
        public static bool downloadWMSFile(string FTPFilePath, string localPath)
        {
            //download
            try
            {
                // Setup session options
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Ftp,
                    HostName = "ftp.standards-mirror.example",
                    UserName = "anonymous",
                };

                using (Session session = new Session())
                {

                    // Connect
                    session.Open(sessionOptions);

                    localPath = localPath.Replace('/', '\\');

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.TransferMode = TransferMode.Binary;
                    TransferOperationResult transferResult;

                    transferResult = session.GetFiles(
                        FTPFilePath, localPath + "WMSFiles.zip", false, transferOptions);

                    // Throw on any error
                    transferResult.Check();
                }
            }
            catch (Exception)
            {
                return false;
            }
            
            //extract
            try
            {
                FastZip m_objFileZip = new FastZip();
                m_objFileZip.ExtractZip(localPath + "WMSFiles.zip", localPath, null);
                File.Delete(localPath + "WMSFiles.zip");
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Compares the current server listing with the saved one. A record that matches exactly is
        /// unchanged. One whose path matches but whose text differs goes to UpdatedItems, files
        /// only. One whose path is absent from the saved list goes to AddedItems, files and
        /// folders. Returns "NoChanges", "Changes", or "False" when a record has fewer than three
        /// fields; it only appends to the three lists, never clears them.
        /// </summary>
        public string getFTPchanges()
        {
            //Start Version Check
            bool blnFileCheck = true;
            try
            {
                for (int i = 0; i < MainWindow.MyGlobals.curFTPList.Count; i++)
                {
                    string[] temp = MainWindow.MyGlobals.curFTPList[i].Split('~');
                    // Example: current "p/a.txt~T2~File" against saved "p/a.txt~T1~File" is not an
                    // exact match but shares the path "p/a.txt", so it lands in UpdatedItems.
                    // Timestamps are compared as text, so both listings must format them the same
                    // way. A folder whose record alone differs is neither recorded nor counted as
                    // a change.
                    if (MainWindow.MyGlobals.prevFTPMetaData.Contains(MainWindow.MyGlobals.curFTPList[i]))
                    {
                        //The file hasn't changed
                    }
                    else if (MainWindow.MyGlobals.prevFTPMetaData.Any(l => l.Split('~')[0] == temp[0]))
                    {
                        //File exists but has been changed
                        if (temp[2] == "File")
                        {
                            MainWindow.MyGlobals.UpdatedItems.Add(MainWindow.MyGlobals.curFTPList[i]);
                            blnFileCheck = false;
                        }
                    }
                    else
                    {
                        //File has been added
                        blnFileCheck = false;
                        MainWindow.MyGlobals.AddedItems.Add(MainWindow.MyGlobals.curFTPList[i]);
                    }
                }
                // The reverse pass only finds deletions: a saved record whose path has no current
                // record goes to DeletedItems, while changed paths were already handled above.
                for (int j = 0; j < MainWindow.MyGlobals.prevFTPMetaData.Count; j++)
                {
                    string[] temp = MainWindow.MyGlobals.prevFTPMetaData[j].Split('~');
                    if (MainWindow.MyGlobals.curFTPList.Contains(MainWindow.MyGlobals.prevFTPMetaData[j]))
                    {
                        //File exists, still the same
                    }
                    else if (MainWindow.MyGlobals.curFTPList.Any(l => l.Split('~')[0] == temp[0]))
                    {
                        //File exists but has been changed
                    }
                    else
                    {
                        //File has been removed
                        blnFileCheck = false;
                        MainWindow.MyGlobals.DeletedItems.Add(MainWindow.MyGlobals.prevFTPMetaData[j]);
                    }
                }
            }
            catch (Exception)
            {
                return "False";
            }
            if (blnFileCheck)
            {
                return "NoChanges";
            }
            else
            {
                return "Changes";
            }
            //End Version Check
        
        }
        /// <summary>
        /// Builds a listing of StandardsLocation in the same path~time~type form and compares it
        /// with FileSyncMetaData, adding status~path~type records to RevertedFiles. The status is
        /// Changed for files whose record differs, Added for paths missing from the saved listing,
        /// and Removed for saved paths no longer on disk; changed folders are skipped. An I/O error
        /// during the scan, or a saved record with fewer than three fields, returns false, possibly
        /// after some records were already added.
        /// </summary>
        public bool getchangedfiles()
        {
            try
            {
                //Start Version Check
                string[] filePaths = Directory.GetFileSystemEntries(MainWindow.MyGlobals.StandardsLocation, "*", SearchOption.AllDirectories);
                List<string> fileList = filePaths.ToList();
                for (int i = 0; i < fileList.Count; i++)
                {
                    FileAttributes attr = File.GetAttributes(fileList[i]);
                    //detect whether its a directory or file
                    if (attr.HasFlag(FileAttributes.Directory))
                    {
                        // File.GetLastWriteTimeUtc works on folders as well as files; its text
                        // form must match how FileSyncMetaData was written, or every item reads as
                        // changed.
                        fileList[i] = fileList[i] + "~" + File.GetLastWriteTimeUtc(fileList[i]) + "~Folder";
                    }
                    else
                    {
                        fileList[i] = fileList[i] + "~" + File.GetLastWriteTimeUtc(fileList[i]) + "~File";
                    }
                }



                for (int i = 0; i < fileList.Count; i++)
                {
                    string[] temp = fileList[i].Split('~');
                    if (MainWindow.MyGlobals.FileSyncMetaData.Contains(fileList[i]))
                    {
                        //File/Folder has no changes

                    }
                    else if (MainWindow.MyGlobals.FileSyncMetaData.Any(l => l.Split('~')[0] == temp[0]))
                    {
                        //Item has the same name, but metadata has changed(Timestamp and Type)
                        if (temp[2] == "File")
                        {
                            // The field order differs from the listings: the status comes first,
                            // so applysync takes the path from field 1 and the type from field 2.
                            MainWindow.MyGlobals.RevertedFiles.Add("Changed" + "~" + temp[0] + "~File");
                        }

                    }
                    else
                    {
                        //Item has been added
                        if (temp[2] == "File")
                        {
                            MainWindow.MyGlobals.RevertedFiles.Add("Added" + "~" + temp[0] + "~File");
                        }
                        else
                        {
                            MainWindow.MyGlobals.RevertedFiles.Add("Added" + "~" + temp[0] + "~Folder");
                        }
                    }
                }
                for (int j = 0; j < MainWindow.MyGlobals.FileSyncMetaData.Count; j++)
                {
                    string[] temp = MainWindow.MyGlobals.FileSyncMetaData[j].Split('~');
                    if (fileList.Contains(MainWindow.MyGlobals.FileSyncMetaData[j]))
                    {
                        //File exists, still the same
                    }
                    else if (fileList.Any(l => l.Split('~')[0] == temp[0]))
                    {
                        //Item has the same name, but metadata has changed(Timestamp and Type)
                        //Changed Item checks both directions so don't need to check again
                    }
                    else
                    {
                        //Item has been removed
                        if (temp[2] == "File")
                        {
                            MainWindow.MyGlobals.RevertedFiles.Add("Removed" + "~" + temp[0] + "~File");
                        }
                        else
                        {
                            MainWindow.MyGlobals.RevertedFiles.Add("Removed" + "~" + temp[0] + "~Folder");
                        }
                    }
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes a file when itemType is "File" and otherwise deletes a folder with all its
        /// contents. File.Delete does not throw when the file itself is missing, so an absent file
        /// counts as success; when its parent folder is missing, it throws and the method returns
        /// false.
        /// </summary>
        public bool deleteitem(string filepath, string itemType)
        {
            //delete an item from the standards directory based on a File or folder
            if (itemType == "File")
            {
                try
                {
                    File.Delete(filepath);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }                
            }
            else
            {
                try
                {
                    System.IO.Directory.Delete(filepath, true);
                    return true;
                }
                catch (DirectoryNotFoundException)
                {
                    //already gone, as a subfolder is when its parent was deleted first
                    return true;
                }
                catch (Exception)
                {
                    return false;
                    
                }
            }
        }
        /// <summary>
        /// Runs in a fixed order. It first undoes the local edits listed in RevertedFiles, then
        /// applies the server differences from DeletedItems, AddedItems and UpdatedItems. Each list
        /// is walked several times with a different status or type filter, so the passes set the
        /// order of work rather than the list order. A failure is logged and clears blnPass, but
        /// later passes still run; the result is true only when every step succeeded.
        /// </summary>
        public bool applysync()
        {
            Boolean blnPass = true;
            //Start apply. Go through all the ones that have been added or changed and edit them back
            foreach (string strFile in MainWindow.MyGlobals.RevertedFiles)
            {
                string[] strFilesplit = strFile.Split('~');
                if (strFilesplit[0] == "Added")
                {
                    if (strFilesplit[2] == "File")
                    {
                        Boolean blndt = deleteitem(strFilesplit[1], strFilesplit[2]);
                        if (blndt)
                        {
                            MainWindow.MyGlobals.LogFile.Add("Item Reverted-deleted: " + strFilesplit[1]);
                        }
                        else
                        {
                            blnPass = false;
                            MainWindow.MyGlobals.LogFile.Add("Failed to Revert, Item not deleted: " + strFilesplit[1]);
                        }
                    }
                }
            }
            foreach (string strFile in MainWindow.MyGlobals.RevertedFiles)
            {
                string[] strFilesplit = strFile.Split('~');
                if (strFilesplit[0] == "Added")
                {
                    if (strFilesplit[2] == "File")
                    {
                        //deleted in another loop
                    }
                    else
                    {
                        //delete any directories that are in there that weren't part of the original installation
                        Boolean blndt = deleteitem(strFilesplit[1], strFilesplit[2]);
                        if (blndt)
                        {
                            MainWindow.MyGlobals.LogFile.Add("Item Reverted-deleted: " + strFilesplit[1]);
                        }
                        else
                        {
                            blnPass = false;
                            MainWindow.MyGlobals.LogFile.Add("Failed to Revert, Item not deleted: " + strFilesplit[1]);
                        }
                    }
                }
            }
            // Missing folders are recreated before missing files are downloaded, so the target
            // folders exist when the files arrive.
            foreach (string strFile in MainWindow.MyGlobals.RevertedFiles)
            {
                string[] strFilesplit = strFile.Split('~');
                if (strFilesplit[0] == "Removed")
                {
                    if (strFilesplit[2] == "File")
                    {
                        //replaced in another loop
                    }
                    else
                    {
                        //added any directories that are missing
                        Boolean blndt;
                        try
                        {
                            // CreateDirectory also creates any missing parent folders and succeeds
                            // when the folder already exists.
                            Directory.CreateDirectory(strFilesplit[1]);
                            blndt = true;
                        }
                        catch (Exception)
                        {
                            blndt = false;
                        }
                        
                        if (blndt)
                        {
                            MainWindow.MyGlobals.LogFile.Add("Item Reverted-Added: " + strFilesplit[1]);
                        }
                        else
                        {
                            blnPass = false;
                            MainWindow.MyGlobals.LogFile.Add("Failed to Revert, Item not Added: " + strFilesplit[1]);
                        }
                    }
                }
            }            
            foreach (string strFile in MainWindow.MyGlobals.RevertedFiles)
            {
                string[] strFilesplit = strFile.Split('~');
                if (strFilesplit[0] == "Removed")
                {
                    if (strFilesplit[2] == "File")
                    {
                        // This reverses the mapping in downloadFTPFile: StandardsLocation becomes
                        // FTPLoc and backslashes become slashes, so the download lands back on
                        // this same local path.
                        string FTPFilePath = strFilesplit[1].Replace(MainWindow.MyGlobals.StandardsLocation, MainWindow.MyGlobals.FTPLoc);
                        FTPFilePath = FTPFilePath.Replace('\\', '/');
                        Boolean blndt = downloadFTPFile(FTPFilePath);
                        if (blndt)
                        {
                            MainWindow.MyGlobals.LogFile.Add("Item Reverted-Added: " + strFilesplit[1]);
                        }
                        else
                        {
                            blnPass = false;
                            MainWindow.MyGlobals.LogFile.Add("Failed to Revert, Item not Added: " + strFilesplit[1]);
                        }
                    }
                }
            }
            // Only files are ever marked Changed, so each is fetched again from the server to the
            // same path without a type check.
            foreach (string strFile in MainWindow.MyGlobals.RevertedFiles)
            {
                string[] strFilesplit = strFile.Split('~');
                if (strFilesplit[0] == "Changed")
                {
                    string FTPFilePath = strFilesplit[1].Replace(MainWindow.MyGlobals.StandardsLocation, MainWindow.MyGlobals.FTPLoc);
                    FTPFilePath = FTPFilePath.Replace('\\', '/');
                    Boolean blndt = downloadFTPFile(FTPFilePath);
                    if (blndt)
                    {
                        MainWindow.MyGlobals.LogFile.Add("Item Reverted-Replaced: " + strFilesplit[1]);
                    }
                    else
                    {
                        blnPass = false;
                        MainWindow.MyGlobals.LogFile.Add("Failed to Revert, Item not Replaced: " + strFilesplit[1]);
                    }
                }
            }
            // Server deletions run files first, then folders, for the same reason as the Added
            // passes above. A failed delete keeps its record in prevFTPMetaData, so the next
            // comparison against that list reports it again.
            foreach (string strDltItem in MainWindow.MyGlobals.DeletedItems)
            {
                string[] strItemSplit = strDltItem.Split('~');
                if (strItemSplit[2] == "File")
                {
                    //delete the file
                    string localPath = strItemSplit[0].Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                    localPath = localPath.Replace('/', '\\');
                    Boolean blndt = deleteitem(localPath, strItemSplit[2]);
                    if (blndt)
                    {
                        //remove the item from the metadata list that's currently active, so it's the most updated.
                        MainWindow.MyGlobals.LogFile.Add("Item deleted: " + localPath);
                        MainWindow.MyGlobals.prevFTPMetaData.Remove(strDltItem);
                    }
                    else
                    {
                        blnPass = false;
                        MainWindow.MyGlobals.LogFile.Add("Failed to delete item:" + localPath);
                    }
                }
                else
                {
                    //do nothing right now, the folders that are missing will be deleted by the file.
                }
            }
            foreach (string strDltItem in MainWindow.MyGlobals.DeletedItems)
            {
                string[] strItemSplit = strDltItem.Split('~');
                if (strItemSplit[2] == "File")
                {
                    //already deleted in the loop above
                }
                else
                {
                    //try deleting the folder, it's Okay if it is already gone
                    string localPath = strItemSplit[0].Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                    localPath = localPath.Replace('/', '\\');
                    Boolean blndt = deleteitem(localPath, strItemSplit[2]);
                    if (blndt)
                    {
                        //remove the item from the metadata list that's currently active, so it's the most updated.
                        MainWindow.MyGlobals.LogFile.Add("Item deleted: " + localPath);
                        MainWindow.MyGlobals.prevFTPMetaData.Remove(strDltItem);
                    }
                    else
                    {
                        blnPass = false;
                        MainWindow.MyGlobals.LogFile.Add("Failed to delete item:" + localPath);
                    }
                }
            }
            // Added folders are created before added files are downloaded, so each file's folder
            // already exists. A failure is left out of prevFTPMetaData, so the item shows up as an
            // addition again next time.
            foreach (string strAddItem in MainWindow.MyGlobals.AddedItems)
            {
                string[] strItemSplit = strAddItem.Split('~');
                if (strItemSplit[2] == "File")
                {
                    //File is added in the other loop
                }
                else
                {
                    //adding a directory
                    string localPath = strItemSplit[0].Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                    localPath = localPath.Replace('/', '\\');
                    Boolean blndt;
                    try
                    {
                        Directory.CreateDirectory(localPath);
                        blndt = true;
                    }
                    catch (Exception)
                    {
                        blndt = false;
                    }
                    
                    if (blndt)
                    {
                        //Add the item from the metadata list that's currently active, so it's the most updated.
                        MainWindow.MyGlobals.LogFile.Add("Item added: " + localPath);
                        MainWindow.MyGlobals.prevFTPMetaData.Add(strAddItem);
                    }
                    else
                    {
                        blnPass = false;
                        MainWindow.MyGlobals.LogFile.Add("Failed to add item: " + localPath);
                    }
                }
            }
            foreach (string strAddItem in MainWindow.MyGlobals.AddedItems)
            {
                //only Files are left to do.    
                string[] strItemSplit = strAddItem.Split('~');
                if (strItemSplit[2] == "File")
                {
                    //Adding a file
                    Boolean blndt = downloadFTPFile(strItemSplit[0]);
                    // localPath serves only the log message; downloadFTPFile maps the path itself.
                    string localPath = strItemSplit[0].Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                    localPath = localPath.Replace('/', '\\');
                    if (blndt)
                    {
                        //Add the item from the metadata list that's currently active, so it's the most updated.
                        MainWindow.MyGlobals.LogFile.Add("Item added: " + localPath);
                        MainWindow.MyGlobals.prevFTPMetaData.Add(strAddItem);
                    }
                    else
                    {
                        blnPass = false;
                        MainWindow.MyGlobals.LogFile.Add("Failed to add item: " + localPath);
                    }
                }
            }
            // UpdatedItems holds only files, because getFTPchanges adds no folders to it.
            foreach (string strUpdatedItem in MainWindow.MyGlobals.UpdatedItems)
            {
                string[] strItemSplit = strUpdatedItem.Split('~');
                Boolean blndt = downloadFTPFile(strItemSplit[0]);
                string localPath = strItemSplit[0].Replace(MainWindow.MyGlobals.FTPLoc, MainWindow.MyGlobals.StandardsLocation);
                localPath = localPath.Replace('/', '\\');
                if (blndt)
                {
                    //Replace the item from the metadata list that's currently active, so it's the most updated.
                    MainWindow.MyGlobals.LogFile.Add("Item Updated: " + localPath);
                    // The saved record is matched by path, not by exact text, because it still
                    // carries the old timestamp; if no match is found, the new record is simply
                    // appended.
                    int index = MainWindow.MyGlobals.prevFTPMetaData.FindIndex(l => l.Split('~')[0] == strItemSplit[0]);
                    if (index > -1)
                    {
                        MainWindow.MyGlobals.prevFTPMetaData.RemoveAt(index);
                    }
                    MainWindow.MyGlobals.prevFTPMetaData.Add(strUpdatedItem);
                }
                else
                {
                    blnPass = false;
                    MainWindow.MyGlobals.LogFile.Add("Failed to add item: " + localPath);
                }
            }
            //End apply 
            if (blnPass == false)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
    }
}
