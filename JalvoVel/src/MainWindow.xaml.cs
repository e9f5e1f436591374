/*
 * Drives a desktop tool that keeps a local folder of CADD standards in step with a remote FTP
 * tree. Button handlers on the UI thread post an optional usage hit, reset shared lists, and start
 * a BackgroundWorker whose DoWork branches on a process name ("InitialDownload", "Preview",
 * "Sync", "DownloadWMS"). DoWork calls into Methods, which fills the static lists in MyGlobals,
 * then rewrites the metadata and log files in the sync folder. RunWorkerCompleted reads the
 * message DoWork left in MyGlobals.workerResult to choose which buttons to show, and turns the
 * change lists into local paths for the list boxes. All state moves through MyGlobals, so only one
 * worker may run at a time, and setActionButtons enforces that.
 */
using GA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using FolderSelect;



namespace JalvoVel
{
    public partial class MainWindow
    {
        /// <summary>
        /// Static state shared by the UI handlers, the worker thread and Methods. Nothing here is
        /// locked; concurrent access is avoided only because the action buttons stay disabled while
        /// a worker runs.
        /// </summary>
        public static class MyGlobals
        {

            /// <summary>
            /// Set to true by a Preview that found something to apply, so that Sync can reuse the
            /// lists Preview built instead of recomputing them. Sync sets it back to false once it
            /// has applied them.
            /// </summary>
            public static bool previewPerformed;
            /// <summary>
            /// Message that DoWork writes and RunWorkerCompleted shows. Its leading text also
            /// chooses button visibility: "Process complete" (16 characters, case-sensitive) or
            /// "WMS".
            /// </summary>
            public static string workerResult;

            /// <summary>
            /// Holds either the path returned by Methods.getStandardsDir or one of its two failure
            /// strings, "MissingFile" and "DirDoesNotExist". Callers must test for those strings
            /// before using it as a path.
            /// </summary>
            public static string StandardsLocation = "";
            /// <summary>
            /// Expected to end with a backslash, because every file name is appended to it directly
            /// (for example "C:\Sync\" + "SyncLog.txt"). btnSelectDIR_Click adds the trailing
            /// backslash when it is missing.
            /// </summary>
            public static string syncFilesLocation = "";
            /// <summary>
            /// Remote root that is listed and compared. RunWorkerCompleted also replaces this
            /// prefix with StandardsLocation to turn remote entries into local display paths.
            /// </summary>
            public static string FTPLoc = "/pub/CADD/CADDSync/ODOTcadd/Standards/";
            /// <summary>
            /// True only after a standards folder has resolved to a real path. It gates whether the
            /// action buttons are enabled.
            /// </summary>
            public static Boolean OkToProceed = false;
            public static string STDDirResult = "";
            /// <summary>
            /// Remote listing filled by FilesinFTP. After an initial download it is written out as
            /// FTPSyncMetadata.txt.
            /// </summary>
            public static List<string> curFTPList = new List<string>();
            /// <summary>
            /// Sync writes this list, not curFTPList, to FTPSyncMetadata.txt after applying
            /// changes.
            /// </summary>
            public static List<string> prevFTPMetaData = new List<string>();
            public static List<string> FileSyncMetaData = new List<string>();
            /// <summary>
            /// In-memory log. getLogFile is called before each run adds entries, and then the whole
            /// list overwrites SyncLog.txt.
            /// </summary>
            public static List<string> LogFile = new List<string>();
            /// <summary>
            /// Change lists hold '~'-separated entries whose first field is a remote path.
            /// RunWorkerCompleted relies on that layout when it builds display paths.
            /// </summary>
            public static List<string> UpdatedItems = new List<string>();
            public static List<string> AddedItems = new List<string>();
            public static List<string> DeletedItems = new List<string>();
            public static List<string> RevertedFiles = new List<string>();
            /// <summary>
            /// Local-path copies of the three change lists, used as ItemsSource for the list boxes.
            /// They are plain lists, so the boxes are not notified when their contents change
            /// later.
            /// </summary>
            public static List<string> DisplayUpdatedItems = new List<string>();
            public static List<string> DisplayAddedItems = new List<string>();
            public static List<string> DisplayDeletedItems = new List<string>();

            // Class level instance of HttpClient
            public static readonly HttpClient client = new HttpClient();

            //Google Analytics Items
            public static string googleVersion = "1";
            /// <summary>
            /// These fields are passed, in this order, as arguments to GAMethods.getHTTPvalue
            /// together with an event label.
            /// </summary>
            public static string googleTrackingID = "UA-XXXXXXXX-X";
            public static string googleAppStandard = "ODOTcadd";
            public static string AppName = "StandardsSync";
            public static string googleT = "screenview";
            public static string AppVersion = "";

        }
        public MainWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Sets the window's starting state. It reads the saved sync folder, resolves the standards
        /// folder, and then decides which buttons are enabled and visible from what is on disk.
        /// </summary>
        private void Window_Initialized(object sender, EventArgs e)
        {
            AssemblyInfo ai = new AssemblyInfo();

            MyGlobals.AppVersion = MyGlobals.AppName + "." + ai.AssemblyVersion;

            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            // The post to the Google Analytics collect endpoint is started but not awaited, so
            // startup goes on without waiting for the response or its outcome.
            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "Open");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            // Every optional button starts hidden, and the branches below make visible only the
            // ones that fit the state on disk.
            btnDownload.Visibility = Visibility.Hidden;
            btnPreview.Visibility = Visibility.Hidden;
            btnSync.Visibility = Visibility.Hidden;
            btnLog.Visibility = Visibility.Hidden;
            btnWMS.Visibility = Visibility.Hidden;

            lbltxtSyncDir.Text = Properties.Settings.Default.strSyncFilesDir;
            MyGlobals.syncFilesLocation = Properties.Settings.Default.strSyncFilesDir;

            // The result is compared to the two failure strings below, and only any other value is
            // treated as a usable folder.
            MyGlobals.StandardsLocation = Methods.getStandardsDir(MyGlobals.syncFilesLocation);

            // In both failure cases OkToProceed stays false, so the else branch further down
            // clears the sync-folder label and disables the buttons.
            if (MyGlobals.StandardsLocation == "MissingFile")
            {
                MyGlobals.STDDirResult = "MissingFile";
            }
            else if (MyGlobals.StandardsLocation == "DirDoesNotExist")
            {
                MyGlobals.STDDirResult = "DirDoesNotExist";
            }
            else
            {
                MyGlobals.OkToProceed = true;
                lbltxtStandardsDir.Text = MyGlobals.StandardsLocation;
            }
            if (MyGlobals.OkToProceed)
            {
                btnDownload.IsEnabled = true;
                btnPreview.IsEnabled = true;
                btnSync.IsEnabled = true;
                btnLog.IsEnabled = true;
                btnLog.Visibility = Visibility.Visible;
                // The WMS button depends on a "WMSFiles" folder next to the standards folder. For
                // StandardsLocation "C:\CADD\Standards", Parent is "C:\CADD" and the check is on
                // "C:\CADD\WMSFiles\". If that folder exists the button is hidden.
                DirectoryInfo parentDir = new DirectoryInfo(MyGlobals.StandardsLocation);
                string parentPath = parentDir.Parent.FullName;
                if (Directory.Exists(parentPath + "\\WMSFiles\\"))
                {
                    btnWMS.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnWMS.Visibility = Visibility.Visible;
                }

                // Preview and Sync need all three files written by a previous download. If any one
                // is missing, only Download is offered.
                if (!File.Exists(MyGlobals.syncFilesLocation + "FTPSyncMetaData.txt") || !File.Exists(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt") || !File.Exists(MyGlobals.syncFilesLocation + "SyncLog.txt"))
                {
                    btnDownload.Visibility = Visibility.Visible;
                    btnPreview.Visibility = Visibility.Hidden;
                    btnSync.Visibility = Visibility.Hidden;
                }
                else
                {
                    // The files must also be non-empty. For example, a zero-length SyncLog.txt
                    // with the other two present still hides Preview and Sync and offers Download.
                    if (new FileInfo(MyGlobals.syncFilesLocation + "FTPSyncMetaData.txt").Length > 0 && new FileInfo(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt").Length > 0 && new FileInfo(MyGlobals.syncFilesLocation + "SyncLog.txt").Length > 0)
                    {
                        btnDownload.Visibility = Visibility.Hidden;
                        btnPreview.Visibility = Visibility.Visible;
                        btnSync.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnDownload.Visibility = Visibility.Visible;
                        btnPreview.Visibility = Visibility.Hidden;
                        btnSync.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                // Clears the label that was filled from settings, so a folder whose standards
                // location could not be resolved is not shown as current.
                lbltxtSyncDir.Text = "";
                btnDownload.IsEnabled = false;
                btnPreview.IsEnabled = false;
                btnSync.IsEnabled = false;
                btnLog.IsEnabled = false;
            }
        }

        /// <summary>
        /// Records a "HelpDoc" hit and then opens the help PDF.
        /// </summary>
        private void MenuItemPDF_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "HelpDoc");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            // Process.Start on a URL hands it to the shell, so the system's registered handler for
            // that scheme opens it.
            System.Diagnostics.Process.Start("ftp://ftp.cadd-standards.example/pub/CADD/CADDSync/ODOTcadd/ODOTcaddStandardsSyncTool.pdf");
        }

        private void MenuItemVideo_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "HelpVideo");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            // Opens the help video page in the same way as the PDF link, through the shell's
            // handler for the URL.
            System.Diagnostics.Process.Start("ftp://ftp.cadd-standards.example/pub/CADD/CADDSync/Links/ODOTcaddStandardsSyncTool.html");
        }

        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "AboutDlg");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            // ShowDialog blocks this handler until the About window closes.
            About objAbout = new About();
            objAbout.ShowDialog();
        }

        /// <summary>
        /// Opens the settings dialog modally and records no analytics hit.
        /// </summary>
        private void MenuItemSettings_Click(object sender, RoutedEventArgs e)
        {
            Settings objSettings = new Settings();
            objSettings.ShowDialog();
        }

        /// <summary>
        /// Lets the user choose a new sync folder, saves it to settings, resolves the standards
        /// folder from it, and then recomputes the buttons the same way Window_Initialized does.
        /// </summary>
        private void btnSelectDIR_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "SelectSyncDirButton");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            var objDialog = new FolderSelectDialog();
            objDialog.Title = "Select Sync Files folder";
            // Starts the picker at the previously saved folder when a value is stored.
            if (Properties.Settings.Default.strSyncFilesDir != null)
            {
                objDialog.InitialDirectory = Properties.Settings.Default.strSyncFilesDir;
            }

            // A false result means the picker was cancelled. The earlier OkToProceed value is then
            // kept, and the buttons are only recomputed from it below.
            var Result = objDialog.ShowDialog(IntPtr.Zero);
            if (Result)
            {
                // Cleared first, so that both failure branches below leave it false and the action
                // buttons are disabled.
                MyGlobals.OkToProceed = false;
                string getPath = objDialog.FileName;
                // Adds a trailing backslash so that file names can be appended, for example
                // "C:\Sync" becomes "C:\Sync\".
                if (getPath.Substring(getPath.Length - 1) != "\\")
                {
                    getPath = getPath + "\\";
                }
                lbltxtSyncDir.Text = getPath;
                MyGlobals.syncFilesLocation = getPath;
                Properties.Settings.Default.strSyncFilesDir = getPath;
                // Saves the folder so that Window_Initialized loads it at the next start.
                Properties.Settings.Default.Save();
                MyGlobals.StandardsLocation = Methods.getStandardsDir(MyGlobals.syncFilesLocation);
                if (MyGlobals.StandardsLocation == "MissingFile")
                {
                    MyGlobals.STDDirResult = "MissingFile";
                    // Shows the SpecifyStandardsDir dialog modally, and afterwards the label shows
                    // whatever MyGlobals.StandardsLocation holds when it closes. OkToProceed is
                    // not set in this branch, so the buttons still end up disabled.
                    SpecifyStandardsDir objSTD = new SpecifyStandardsDir();
                    objSTD.ShowDialog();
                    lbltxtStandardsDir.Text = MyGlobals.StandardsLocation;
                }
                else if (MyGlobals.StandardsLocation == "DirDoesNotExist")
                {
                    MyGlobals.STDDirResult = "DirDoesNotExist";
                    SpecifyStandardsDir objSTD = new SpecifyStandardsDir();
                    objSTD.ShowDialog();
                    lbltxtStandardsDir.Text = MyGlobals.StandardsLocation;
                }
                else
                {
                    MyGlobals.OkToProceed = true;
                    lbltxtStandardsDir.Text = MyGlobals.StandardsLocation;
                }
            }
            // Uses the same visibility rules as startup: WMS depends on the sibling WMSFiles
            // folder, and Download versus Preview/Sync depends on the three metadata files.
            if (MyGlobals.OkToProceed)
            {
                btnDownload.IsEnabled = true;
                btnPreview.IsEnabled = true;
                btnSync.IsEnabled = true;
                btnLog.IsEnabled = true;
                btnLog.Visibility = Visibility.Visible;
                DirectoryInfo parentDir = new DirectoryInfo(MyGlobals.StandardsLocation);
                string parentPath = parentDir.Parent.FullName;
                if (Directory.Exists(parentPath + "\\WMSFiles\\"))
                {
                    btnWMS.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnWMS.Visibility = Visibility.Visible;
                }

                if (!File.Exists(MyGlobals.syncFilesLocation + "FTPSyncMetaData.txt") || !File.Exists(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt") || !File.Exists(MyGlobals.syncFilesLocation + "SyncLog.txt"))
                {

                    btnDownload.Visibility = Visibility.Visible;
                    btnPreview.Visibility = Visibility.Hidden;
                    btnSync.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (new FileInfo(MyGlobals.syncFilesLocation + "FTPSyncMetaData.txt").Length > 0 && new FileInfo(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt").Length > 0 && new FileInfo(MyGlobals.syncFilesLocation + "SyncLog.txt").Length > 0)
                    {
                        btnDownload.Visibility = Visibility.Hidden;
                        btnPreview.Visibility = Visibility.Visible;
                        btnSync.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnDownload.Visibility = Visibility.Visible;
                        btnPreview.Visibility = Visibility.Hidden;
                        btnSync.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                // Unlike the startup path, the sync-folder label is kept here because the user
                // just chose that folder.
                btnDownload.IsEnabled = false;
                btnPreview.IsEnabled = false;
                btnSync.IsEnabled = false;
                btnLog.IsEnabled = false;
            }
        }

        /// <summary>
        /// Starts a full download. It shows the usage agreement, clears all shared lists including
        /// the log, and runs "InitialDownload" on a worker.
        /// </summary>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "InitialDownload");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            var message = "The IXLETEC DEPARTMENT OF TRANSPORTATION makes no warranty or guarantee, expressed, implied, or statutory, as to the accuracy, reliability, suitability, functioning, or results derived there from of IXLETEC DEPARTMENT OF TRANSPORTATION programs. Nor shall the fact of distribution of the programs and related program materials or documentation constitute any warranty or guarantee. The IXLETEC DEPARTMENT OF TRANSPORTATION shall have no liability or responsibility to the user or any other person or entity with respect to any liability, loss or damage caused or alleged to be caused directly or indirectly by the IXLETEC DEPARTMENT OF TRANSPORTATION programs and/or related program materials, including, but not limited to, any interruption of service, loss of business or anticipatory profits, or consequential damages resulting from the use or operation of IXLETEC DEPARTMENT OF TRANSPORTATION programs. All computer program results require professional interpretation, and IXLETEC DEPARTMENT OF TRANSPORTATION makes no warranty of results obtained by using the computer program. Any liability of IXLETEC DEPARTMENT OF TRANSPORTATION is limited." + Environment.NewLine + "THIS SOFTWARE AND RELATED MATERIALS AND MANUALS ARE DISTRIBUTED 'AS IS'. ANY AND ALL WARRANTIES FOR MERCHANTABILITY AND/OR FITNESS FOR A PARTICULAR PURPOSE, EXPRESS, IMPLIED OR STATUTORY, ARE EXCLUSIVELY EXCLUDED. Portions of the programs are protected by United States Copyright Laws, Common Law Copyright and/or trade secret protection by IXLETEC DEPARTMENT OF TRANSPORTATION and/or others. All programs and related program materials are subject to proprietary rights of IXLETEC DEPARTMENT OF TRANSPORTATION and/or others.";
            // The return value of MessageBox.Show is not checked, so the download goes ahead
            // however the box is closed.
            MessageBox.Show(message, "Usage Agreement");

            // Empties the lists left by any earlier run, so that DoWork fills them from empty.
            MyGlobals.curFTPList.Clear();
            MyGlobals.prevFTPMetaData.Clear();
            MyGlobals.UpdatedItems.Clear();
            MyGlobals.AddedItems.Clear();
            MyGlobals.DeletedItems.Clear();
            MyGlobals.RevertedFiles.Clear();
            MyGlobals.LogFile.Clear();
            // Cleared so that a later Sync does not reuse change lists from an earlier Preview.
            MyGlobals.previewPerformed = false;

            string processName = "InitialDownload";

            // A new worker is built for each click and shares the three handlers below. The string
            // passed to RunWorkerAsync chooses the branch in DoWork.
            BackgroundWorker wrkProcess = new BackgroundWorker();
            wrkProcess.RunWorkerCompleted += worker_RunWorkerCompleted;
            wrkProcess.WorkerReportsProgress = true;
            wrkProcess.DoWork += worker_DoWork;
            wrkProcess.ProgressChanged += worker_ProgressChanged;

            // RunWorkerCompleted is raised back on the UI thread, so it cannot run before this
            // handler finishes and disables the buttons.
            wrkProcess.RunWorkerAsync(processName);
            progressBar1.IsIndeterminate = true;
            setActionButtons(false);



        }

        /// <summary>
        /// Gathers remote and local changes without applying them. LogFile is not cleared here
        /// because Preview writes no log.
        /// </summary>
        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "Preview");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            MyGlobals.curFTPList.Clear();
            MyGlobals.prevFTPMetaData.Clear();
            MyGlobals.UpdatedItems.Clear();
            MyGlobals.AddedItems.Clear();
            MyGlobals.DeletedItems.Clear();
            MyGlobals.RevertedFiles.Clear();


            // Preview fills the shared change lists, and Sync reuses them when previewPerformed is
            // true.
            string processName = "Preview";

            BackgroundWorker wrkProcess = new BackgroundWorker();
            wrkProcess.RunWorkerCompleted += worker_RunWorkerCompleted;
            wrkProcess.WorkerReportsProgress = true;
            wrkProcess.DoWork += worker_DoWork;
            wrkProcess.ProgressChanged += worker_ProgressChanged;

            wrkProcess.RunWorkerAsync(processName);
            progressBar1.IsIndeterminate = true;
            setActionButtons(false);


        }

        /// <summary>
        /// Opens SyncLog.txt with the shell's default program for .txt files. This handler records
        /// no analytics hit.
        /// </summary>
        private void btnLog_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(MyGlobals.syncFilesLocation + "SyncLog.txt");
        }
        /// <summary>
        /// Downloads the WMS bundle on a worker. The change lists are not cleared, and the list
        /// boxes keep their contents because RunWorkerCompleted skips them for WMS results.
        /// </summary>
        private void btnWMS_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "DownloadWMS");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            string processName = "DownloadWMS";
            BackgroundWorker wrkProcess = new BackgroundWorker();
            wrkProcess.RunWorkerCompleted += worker_RunWorkerCompleted;
            wrkProcess.WorkerReportsProgress = true;
            wrkProcess.DoWork += worker_DoWork;
            wrkProcess.ProgressChanged += worker_ProgressChanged;

            wrkProcess.RunWorkerAsync(processName);
            progressBar1.IsIndeterminate = true;
            setActionButtons(false);


        }
        /// <summary>
        /// Does not clear the shared lists, because DoWork may reuse the ones built by a previous
        /// Preview. If no Preview was done, DoWork clears them itself.
        /// </summary>
        private void btnSync_Click(object sender, RoutedEventArgs e)
        {
            //Check for usage over 5000 per day, if greater than turn off analytics
            var usesAnalytics = GAMethods.sendAnalyticsCheck();

            if (usesAnalytics == true)
            {
                //Preparing http values
                HttpContent values = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "Sync");
                var response = MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", values);
                response.ConfigureAwait(false);
            }
            string processName = "Sync";

            BackgroundWorker wrkProcess = new BackgroundWorker();
            wrkProcess.RunWorkerCompleted += worker_RunWorkerCompleted;
            wrkProcess.WorkerReportsProgress = true;
            wrkProcess.DoWork += worker_DoWork;
            wrkProcess.ProgressChanged += worker_ProgressChanged;

            wrkProcess.RunWorkerAsync(processName);
            progressBar1.IsIndeterminate = true;
            setActionButtons(false);


        }



        private void startProgress()
        {

        }

        // Keeps the user from starting another process or changing folders while a worker uses the globals.
        private void setActionButtons(bool enabled)
        {
            // btnLog is not in this set, so the log can still be opened while a worker runs.
            btnSelectDIR.IsEnabled = enabled;
            btnDownload.IsEnabled = enabled;
            btnPreview.IsEnabled = enabled;
            btnSync.IsEnabled = enabled;
            btnWMS.IsEnabled = enabled;
        }

        /// <summary>
        /// Runs on the UI thread. The progress value is always the fixed 2 that DoWork reports,
        /// while the bar is indeterminate, so only the text changes what the user sees.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
            ProgressText.Content = (string)e.UserState;
        }

        /// <summary>
        /// Runs on the worker thread. It touches only MyGlobals, Methods and ReportProgress, not
        /// the window's controls, and any exception it throws reaches RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            

            Methods objMethod = new Methods();
            // Reset so that a message from an earlier run is not shown again if a branch sets
            // none.
            MyGlobals.workerResult = "";

            string processName = (string)e.Argument;

            if (processName == "InitialDownload")
            {

                // The format strings have no placeholders, so String.Format returns the text
                // unchanged and the 0 argument is ignored.
                worker.ReportProgress(2, String.Format("Initial Download started...", 0));

                bool successOrFailure = true;
                // If the remote tree cannot be listed, nothing is downloaded or written and only
                // the failure message is set.
                bool checkListForFTP = objMethod.FilesinFTP(MyGlobals.FTPLoc);
                if (!checkListForFTP)
                {
                    MyGlobals.workerResult = "Failed to retrieve data from Ixletec DOT CADD";
                }
                else
                {
                    // Loads the existing log before new lines are added, since SyncLog.txt is
                    // overwritten from LogFile further down.
                    objMethod.getLogFile();
                    MyGlobals.LogFile.Add("Initial Download started -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    bool checkDownload = objMethod.initialDownload();
                    if (!checkDownload)
                    {
                        MyGlobals.LogFile.Add("Initial download of standards failed");
                        successOrFailure = false;
                    }
                    else
                    {
                        MyGlobals.LogFile.Add("Initial download of standards completed successfully");
                    }
                    // Records the remote listing as the baseline for later comparisons. Unlike the
                    // log and file metadata, it is written whether or not the download succeeded.
                    using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "FTPSyncMetadata.txt"))
                    {
                        foreach (String s in MyGlobals.curFTPList)
                            tw.WriteLine(s);
                    } // The file is automatically closed when the end of the using block is reached.

                    // Replaces SyncLog.txt with the full in-memory log.
                    using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "SyncLog.txt"))
                    {
                        foreach (String s in MyGlobals.LogFile)
                            tw.WriteLine(s);
                    }
                    // Snapshots every file and folder under the standards folder as
                    // "path~lastWriteUtc~File" or "~Folder". The time is formatted with the
                    // current culture, so the text depends on regional settings.
                    string[] allfiles = System.IO.Directory.GetFileSystemEntries(MyGlobals.StandardsLocation, "*", System.IO.SearchOption.AllDirectories);
                    List<string> fullPaths = allfiles.ToList();
                    for (int i = 0; i < fullPaths.Count; i++)
                    {
                        FileAttributes attr = File.GetAttributes(fullPaths[i]);
                        if (attr.HasFlag(System.IO.FileAttributes.Directory))
                        {
                            fullPaths[i] = fullPaths[i] + "~" + File.GetLastWriteTimeUtc(fullPaths[i]) + "~Folder";
                        }
                        else
                        {
                            fullPaths[i] = fullPaths[i] + "~" + File.GetLastWriteTimeUtc(fullPaths[i]) + "~File";
                        }

                    }
                    using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt"))
                    {
                        foreach (String s in fullPaths)
                            tw.WriteLine(s);
                    }
                    // A failed download still yields a message that starts with "Process
                    // complete", so RunWorkerCompleted shows Preview and Sync afterwards.
                    if (!successOrFailure)
                    {
                        MyGlobals.workerResult = "Process complete but standards failed to download. Please check log file located here " + MyGlobals.syncFilesLocation + "SyncLog.txt for details.";
                    }
                    else
                    {
                        MyGlobals.workerResult = "Process complete";
                    }
                }
            }
            else if (processName == "Preview")
            {
                worker.ReportProgress(2, String.Format("Gathering Sync Preview...", 0));
                // Runs the steps in order: read the last remote baseline, list the remote tree,
                // compare the two, read the local snapshot, and find local changes. The first
                // failure sets an "aborted" message and skips the rest.
                bool checkForLastFTP = objMethod.getFTPSyncMetadata();
                if (!checkForLastFTP)
                {
                    MyGlobals.workerResult = "Failed to retrieve Last FTPMetadata file, preview aborted";
                }
                else
                {
                    bool checkListForFTP = objMethod.FilesinFTP(MyGlobals.FTPLoc);
                    if (!checkListForFTP)
                    {
                        MyGlobals.workerResult = "Failed to retrieve data from Ixletec DOT CADD, preview aborted";
                    }
                    else
                    {
                        string checkForFTPChanges = objMethod.getFTPchanges();
                        // No remote changes does not end the preview, because files changed
                        // locally may still need to be reverted. This message stays only if none
                        // are found.
                        if (checkForFTPChanges == "NoChanges")
                        {
                            MyGlobals.workerResult = "There have been no updates to the CADD standards since it was last synced.";
                        }
                        // getFTPchanges returns "NoChanges" or "Changes" on success, and any other
                        // value is treated as a failure below.
                        if (checkForFTPChanges == "NoChanges" || checkForFTPChanges == "Changes")
                        {
                            bool getFileSync = objMethod.getFileSyncMetaData();
                            if (!getFileSync)
                            {
                                MyGlobals.workerResult = "Failed to retrieve file sync metadata file, preview aborted";
                            }
                            else
                            {
                                bool checkForChanges = objMethod.getchangedfiles();
                                if (!checkForChanges)
                                {
                                    MyGlobals.workerResult = "Failed to obtain local changes since last sync!, preview aborted.";
                                }
                                else
                                {
                                    // A preview counts as performed when there are reverted files
                                    // or remote changes. If remote was unchanged and nothing was
                                    // reverted, previewPerformed stays false and the no-updates
                                    // message remains.
                                    if (MyGlobals.RevertedFiles.Count > 0)
                                    {
                                        MyGlobals.previewPerformed = true;
                                        // Capital "C" here, so RunWorkerCompleted's case-sensitive
                                        // "Process complete" test does not match and the buttons
                                        // stay as they are.
                                        MyGlobals.workerResult = "Process Complete";
                                    }
                                    else if (MyGlobals.workerResult != "There have been no updates to the CADD standards since it was last synced.")
                                    {
                                        MyGlobals.previewPerformed = true;
                                        MyGlobals.workerResult = "Process Complete";
                                    }
                                }
                            }
                        }
                        else
                        {
                            MyGlobals.workerResult = "Failed to obtain changes since last sync!, preview aborted.";
                        }
                    }
                }
            }
            else if (processName == "Sync")
            {
                worker.ReportProgress(2, String.Format("Performing Standards Sync...", 0));

                bool successOrFailure = true;

                // Without a prior Preview, repeats the preview steps. Each failure returns before
                // any file is touched, which is why those messages say no changes were made.
                if (!MyGlobals.previewPerformed)
                {
                    MyGlobals.curFTPList.Clear();
                    MyGlobals.prevFTPMetaData.Clear();
                    MyGlobals.UpdatedItems.Clear();
                    MyGlobals.AddedItems.Clear();
                    MyGlobals.DeletedItems.Clear();
                    MyGlobals.RevertedFiles.Clear();
                    bool checkForLastFTP = objMethod.getFTPSyncMetadata();
                    if (!checkForLastFTP)
                    {
                        MyGlobals.workerResult = "Failed to retrieve Last FTPMetadata file, sync aborted. No changes were made";
                        return;
                    }
                    bool checkListForFTP = objMethod.FilesinFTP(MyGlobals.FTPLoc);
                    if (!checkListForFTP)
                    {
                        MyGlobals.workerResult = "Failed to retrieve data from Ixletec DOT CADD, sync aborted. No changes were made";
                        return;
                    }
                    string checkForFTPChanges = objMethod.getFTPchanges();
                    if (checkForFTPChanges == "NoChanges")
                    {
                        // Not a return: local changes are still checked, and the early return
                        // further down happens only if none are found.
                        MyGlobals.workerResult = "There have been no updates to the CADD standards since it was last synced.";
                    }
                    else if (checkForFTPChanges != "Changes")
                    {
                        MyGlobals.workerResult = "Failed to obtain changes since last sync!, sync aborted. No changes were made";
                        return;
                    }
                    bool getFileSync = objMethod.getFileSyncMetaData();
                    if (!getFileSync)
                    {
                        MyGlobals.workerResult = "Failed to retrieve file sync metadata file, sync aborted. No changes were made";
                        return;
                    }
                    bool checkForChanges = objMethod.getchangedfiles();
                    if (!checkForChanges)
                    {
                        MyGlobals.workerResult = "Failed to obtain local changes since last sync!, sync aborted. No changes were made";
                        return;
                    }
                    else
                    {
                        if (MyGlobals.RevertedFiles.Count > 0)
                        {
                            MyGlobals.previewPerformed = true;
                        }
                        else if (MyGlobals.workerResult == "There have been no updates to the CADD standards since it was last synced.")
                        {
                            // Nothing to apply, so the method returns without writing the log or
                            // any metadata, and the no-updates message is shown.
                            return;
                        }
                        else
                        {
                            MyGlobals.previewPerformed = true;
                        }
                    }
                }

                objMethod.getLogFile();
                MyGlobals.LogFile.Add("Sync Started -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                // The result of applysync decides the final message, but the metadata and log
                // below are written in either case.
                successOrFailure = objMethod.applysync();
                // Cleared so that the next Sync recomputes rather than reapplying lists that have
                // already been used.
                MyGlobals.previewPerformed = false;

                // Writes prevFTPMetaData as the new remote baseline, which lets the next Preview
                // compare against the state that was just synced.
                using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "FTPSyncMetadata.txt"))
                {
                    foreach (String s in MyGlobals.prevFTPMetaData)
                        tw.WriteLine(s);
                } // The file is automatically closed when the end of the using block is reached.

                MyGlobals.LogFile.Add("Sync Completed -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "SyncLog.txt"))
                {
                    foreach (String s in MyGlobals.LogFile)
                        tw.WriteLine(s.Replace("//", "/"));
                } // The file is automatically closed when the end of the using block is reached.
                // Takes a new local snapshot after syncing, in the same "path~time~kind" format as
                // the initial download, so that later local edits are measured from this point.
                string[] allfiles = System.IO.Directory.GetFileSystemEntries(MyGlobals.StandardsLocation, "*", System.IO.SearchOption.AllDirectories);
                List<string> fullPaths = allfiles.ToList();
                for (int i = 0; i < fullPaths.Count; i++)
                {
                    FileAttributes attr = File.GetAttributes(fullPaths[i]);
                    if (attr.HasFlag(System.IO.FileAttributes.Directory))
                    {
                        fullPaths[i] = fullPaths[i] + "~" + File.GetLastWriteTimeUtc(fullPaths[i]) + "~Folder";
                    }
                    else
                    {
                        fullPaths[i] = fullPaths[i] + "~" + File.GetLastWriteTimeUtc(fullPaths[i]) + "~File";
                    }

                }

                using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "FileSyncMetaData.txt"))
                {
                    foreach (String s in fullPaths)
                        tw.WriteLine(s);
                }
                if (!successOrFailure)
                {
                    MyGlobals.workerResult = "Process complete but some items failed to sync. Please check log file located here " + MyGlobals.syncFilesLocation + "SyncLog.txt for details.";
                }
                else
                {
                    MyGlobals.workerResult = "Process complete";
                }
            }


            else if (processName == "DownloadWMS")
            {
                // The WMS branch loads and writes the log itself but leaves FTPSyncMetadata.txt
                // and FileSyncMetaData.txt alone.
                objMethod.getLogFile();
                MyGlobals.LogFile.Add("WMSFiles Download Started -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));


                worker.ReportProgress(2, String.Format("Download of WMS files started...", 0));
                // The target is the sibling WMSFiles folder that the startup check looks for. It
                // is created first so that downloadWMSFile has a destination.
                DirectoryInfo parentDir = new DirectoryInfo(MyGlobals.StandardsLocation);
                string parentPath = parentDir.Parent.FullName;
                if (!Directory.Exists(parentPath + "\\WMSFiles\\"))
                {
                    Directory.CreateDirectory(parentPath + "\\WMSFiles\\");
                }
                var result = Methods.downloadWMSFile("/pub/CADD/CADDSync/ODOTcadd/WMSFiles.zip", parentPath + "\\WMSFiles\\");
                if (result)
                {
                    MyGlobals.LogFile.Add("WMSFiles Download was successful -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    MyGlobals.workerResult = "WMS Download was successful";
                }
                else
                {
                    // On failure the folder is removed with its contents. Startup then finds it
                    // missing and shows the WMS button again.
                    Directory.Delete(parentPath + "\\WMSFiles\\", true);
                    MyGlobals.LogFile.Add("WMSFiles Download Failed -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    MyGlobals.workerResult = "WMS Download Failed";
                }
                using (TextWriter tw = new StreamWriter(MyGlobals.syncFilesLocation + "SyncLog.txt"))
                {
                    foreach (String s in MyGlobals.LogFile)
                        tw.WriteLine(s.Replace("//", "/"));
                } // The file is automatically closed when the end of the using block is reached.
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. It re-enables the buttons, shows the result
        /// message, picks the visible buttons from its prefix, and rebuilds the list boxes for any
        /// run other than WMS.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            setActionButtons(true);
            // An exception in DoWork replaces whatever message it had set, so the user sees
            // "Process failed: " followed by the exception's message.
            if (e.Error != null)
            {
                MyGlobals.workerResult = "Process failed: " + e.Error.Message;
            }
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0.0;
            ProgressText.Content = MyGlobals.workerResult;

            // Matches "Process complete" and "Process complete but ..." from download or sync. It
            // does not match Preview's "Process Complete" or any failure text, so in those cases
            // the buttons stay as they were.
            if (MyGlobals.workerResult.Substring(0, 16) == "Process complete")
            {
                btnDownload.Visibility = Visibility.Hidden;
                btnPreview.Visibility = Visibility.Visible;
                btnSync.Visibility = Visibility.Visible;
            }

            // WMS messages only toggle the WMS button, and the list boxes keep their contents.
            if (MyGlobals.workerResult.Substring(0, 3) == "WMS")
            {
                if (MyGlobals.workerResult.Contains("Failed"))
                {
                    btnWMS.Visibility = Visibility.Visible;
                }
                else
                {
                    btnWMS.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Each entry's first '~' field is a remote path. The FTPLoc prefix is swapped for
                // the local standards folder and slashes are flipped. For example, FTPLoc +
                // "Cells/a.cel" with StandardsLocation "C:\CADD\Standards\" becomes
                // "C:\CADD\Standards\Cells\a.cel".
                MyGlobals.DisplayUpdatedItems.Clear();
                MyGlobals.DisplayAddedItems.Clear();
                MyGlobals.DisplayDeletedItems.Clear();
                foreach (string str in MyGlobals.UpdatedItems)
                {
                    string[] pieces = str.Split('~');
                    //Create Physical path
                    string result = pieces[0].Replace(MyGlobals.FTPLoc, MyGlobals.StandardsLocation);
                    result = result.Replace('/', '\\');
                    MyGlobals.DisplayUpdatedItems.Add(result);
                }

                foreach (string str in MyGlobals.AddedItems)
                {
                    string[] pieces = str.Split('~');
                    //Create Physical path
                    string result = pieces[0].Replace(MyGlobals.FTPLoc, MyGlobals.StandardsLocation);
                    result = result.Replace('/', '\\');
                    MyGlobals.DisplayAddedItems.Add(result);
                }

                foreach (string str in MyGlobals.DeletedItems)
                {
                    string[] pieces = str.Split('~');
                    //Create Physical path
                    string result = pieces[0].Replace(MyGlobals.FTPLoc, MyGlobals.StandardsLocation);
                    result = result.Replace('/', '\\');
                    MyGlobals.DisplayDeletedItems.Add(result);
                }

                // Binds the rebuilt lists, and reverted files are shown as they are, without path
                // conversion.
                lboxUpdated.ItemsSource = MyGlobals.DisplayUpdatedItems;
                lboxAdded.ItemsSource = MyGlobals.DisplayAddedItems;
                lboxDeleted.ItemsSource = MyGlobals.DisplayDeletedItems;
                lboxFilesReverted.ItemsSource = MyGlobals.RevertedFiles;

            }

            
            


            // Leaves the width unchanged overall, but each assignment goes through the Width
            // property, so the window's layout is invalidated and arranged again with the new list
            // contents.
            wndMain.Width = wndMain.Width + 1;
            wndMain.Width = wndMain.Width - 1;

        }
    }
}
