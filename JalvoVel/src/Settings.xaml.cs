/*
 * Registers a scheduled task that runs the installed background sync program under the name and
 * description typed into this window. The create button calls createTask, which first finds the
 * program through an install directory read from the machine registry, and closes the window if
 * that read throws or the file is absent. It then refuses a task name already in use, asks for the
 * trigger in a modal dialog, and registers the task only when that dialog is not cancelled.
 */
using System.Windows;
using Microsoft.Win32.TaskScheduler;
using System.IO;
using Microsoft.Win32;
using System;


namespace JalvoVel
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        public Settings()
        {
            InitializeComponent();
        }

        private void btnCreateTask_Click(object sender, RoutedEventArgs e)
        {
            createTask();
        }

        public void createTask()
        {
            String path;

            try
            {
                // The empty default is returned when the key exists but has no installDir value,
                // so the path becomes just the appended file name and the existence check below
                // decides.
                path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\NorleLor\CADD\v8i\ODOTcadd", "installDir", "");
            }
            catch (Exception)
            {
                MessageBox.Show("Missing Registry keys, verify install. Cannot create task.");
                this.Close();
                return;
            }
            path += "\\hiddenSyncexe.exe";

            if (!File.Exists(path))
            {
                MessageBox.Show("Can not find required files, verify install. Cannot create task.");
                this.Close();
                return;
            }


            using (TaskService taskService = new TaskService())
            {
                // Passing true searches every task folder, so a name taken in any subfolder also
                // blocks creation, not only a name in the root folder where the task is
                // registered.
                Microsoft.Win32.TaskScheduler.Task ts = taskService.FindTask(txtTaskName.Text, true);

                if (ts == null)
                {
                    // Create a new task definition and assign properties
                    TaskDefinition td = taskService.NewTask();

                    td.RegistrationInfo.Description = txtTaskDesc.Text.ToString();

                    //Trigger is setup by a popup
                    TriggerEditDialog triggerPopUp = new TriggerEditDialog();
                    System.Windows.Forms.DialogResult result = triggerPopUp.ShowDialog();
                    // Only Cancel aborts, and the unregistered definition is then dropped; any
                    // other result adds the dialog's Trigger.
                    if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        MessageBox.Show("Task creation canceled!");
                    }
                    else
                    {
                        // Add a trigger and an action
                        td.Triggers.Add(triggerPopUp.Trigger);
                        // The program runs with no arguments and no working directory.
                        td.Actions.Add(new ExecAction(path, null, null));

                        // Register the task in the root folder
                        taskService.RootFolder.RegisterTaskDefinition(txtTaskName.Text, td);
                        MessageBox.Show("Task created successfully");
                    }
                    triggerPopUp.Dispose();
                }
                else { MessageBox.Show("A task with this name already exists."); }

            }




        }
    }
}
