// Stand-in for LotusAPI's dialogs: plain WinForms dialogs.
using System;
using System.Windows.Forms;

namespace LotusAPI
{
    public static class DialogUtils
    {
        /// <summary>
        /// Set by tests only: given the dialog's text or title, answers in the person's place.
        /// While it is null, the real dialog shows.
        /// </summary>
        public static Func<string, object> Answer;

        public static bool AskForConfirmation(string text)
        {
            if (Answer != null)
                return (bool)Answer(text);
            return MessageBox.Show(text, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static bool ShowObjectPropertyDialog(object obj, string title)
        {
            if (Answer != null)
                return (bool)Answer(title);
            using (var form = new Form { Text = title, Width = 420, Height = 360, StartPosition = FormStartPosition.CenterParent })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = obj });
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        public static string ShowOpenJsonFileDialog(string title)
        {
            return ShowFileDialog(new OpenFileDialog(), title);
        }

        public static string ShowSaveJsonFileDialog(string title)
        {
            return ShowFileDialog(new SaveFileDialog(), title);
        }

        static string ShowFileDialog(FileDialog dialog, string title)
        {
            using (dialog)
            {
                if (Answer != null)
                    return (string)Answer(title);
                dialog.Title = title;
                dialog.Filter = "JSON files (*.json)|*.json";
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
            }
        }
    }
}
