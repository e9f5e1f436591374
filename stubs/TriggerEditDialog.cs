// Replacement for TaskSchedulerEditor's TriggerEditDialog: picks the start of a daily trigger.
using System;
using System.Windows.Forms;

namespace Microsoft.Win32.TaskScheduler
{
    public class TriggerEditDialog : Form
    {
        private readonly DateTimePicker startPicker = new DateTimePicker();

        public TriggerEditDialog()
        {
            Text = "Daily Trigger";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(300, 90);
            startPicker.Format = DateTimePickerFormat.Custom;
            startPicker.CustomFormat = "yyyy-MM-dd HH:mm";
            startPicker.SetBounds(10, 10, 280, 24);
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okButton.SetBounds(130, 50, 75, 28);
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(215, 50, 75, 28);
            Controls.AddRange(new Control[] { startPicker, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        // A trigger that runs every day from the picked date and time.
        public Trigger Trigger
        {
            // Only the start is set. The library's dialog also offers other trigger types and
            // repetition and expiry settings, which this stub leaves out.
            get { return new DailyTrigger { StartBoundary = startPicker.Value }; }
        }
    }
}
