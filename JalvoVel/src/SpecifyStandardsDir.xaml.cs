/*
 * Lets the user pick the standards folder and hands that folder to the sync tool. Picking a folder
 * makes it end in a backslash, shows it, and saves it at once as the user setting that also seeds
 * the picker next time. OK then publishes the pick through MainWindow.MyGlobals and writes it as
 * one line to StandardsDir.txt in the sync files folder; with no pick made in this window, OK just
 * closes.
 */
using System;
using System.IO;
using System.Windows;

namespace JalvoVel
{
    /// <summary>
    /// Interaction logic for SpecifyStandardsDir.xaml
    /// </summary>
    public partial class SpecifyStandardsDir : Window
    {
        public SpecifyStandardsDir()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the folder picked while this window is open; it stays null until a pick, which OK
        /// relies on to skip writing.
        /// </summary>
        private string temp;

        private void btnSelectDIR_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new FolderSelect.FolderSelectDialog();
            dlg.Title = "Select ODOTCADD Standards folder";
            if(Properties.Settings.Default.strODOTcaddStdDir != null)
            {
                dlg.InitialDirectory = Properties.Settings.Default.strODOTcaddStdDir;
            }
            if (dlg.ShowDialog(System.IntPtr.Zero))
            {
                 temp = dlg.FileName;
                // Adds the trailing separator so file names can be appended directly: C:\Std
                // becomes C:\Std\, while C:\ stays as is.
                if (temp.Substring(temp.Length -1) == "\\")
                { }
                else
                { temp = temp + @"\"; }
                lbltxtSyncDir.Text= temp;
                Properties.Settings.Default.strODOTcaddStdDir = temp;
                Properties.Settings.Default.Save();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if(temp == null)
            {
                this.Close();
                return;
            }

            MainWindow.MyGlobals.StandardsLocation = temp;
            if(MainWindow.MyGlobals.STDDirResult == "MissingFile")
            {
                using (TextWriter tw = new StreamWriter(MainWindow.MyGlobals.syncFilesLocation + "StandardsDir.txt"))
                {
                    tw.WriteLine(MainWindow.MyGlobals.StandardsLocation);
                }

                MainWindow.MyGlobals.OkToProceed = true;
            }
            else
            {
                // A StreamWriter opened on a path replaces any existing file, so the file holds
                // only the latest folder, and OkToProceed is set on either branch.
                using (TextWriter tw = new StreamWriter(MainWindow.MyGlobals.syncFilesLocation + "StandardsDir.txt"))
                {
                    tw.WriteLine(MainWindow.MyGlobals.StandardsLocation);
                }
                MainWindow.MyGlobals.OkToProceed = true;
            }
            this.Close();

        }
    }
}
