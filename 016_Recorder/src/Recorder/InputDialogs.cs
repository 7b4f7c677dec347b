using System.Drawing;
using System.Windows.Forms;

namespace Recorder
{
    /// <summary>
    /// Small modal dialogs that ask the user for a value.
    /// </summary>
    static class InputDialogs
    {
        /// <summary>
        /// Shows a text box under the prompt with OK and Cancel. The box starts with value, and OK
        /// hands the text back in value; Cancel leaves value as it was.
        /// </summary>
        internal static DialogResult ShowInputDialog(string title, string prompt, ref string value)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = title;
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;
                dialog.ShowInTaskbar = false;
                dialog.ClientSize = new Size(420, 110);

                Label promptLabel = new Label { Text = prompt, Location = new Point(10, 8), Size = new Size(400, 34) };
                TextBox textBox = new TextBox { Name = "txtInput", Text = value, Location = new Point(10, 46), Size = new Size(400, 20) };
                Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, 76), Size = new Size(75, 25) };
                Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 76), Size = new Size(75, 25) };

                dialog.Controls.AddRange(new Control[] { promptLabel, textBox, okButton, cancelButton });
                dialog.AcceptButton = okButton;
                dialog.CancelButton = cancelButton;

                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    value = textBox.Text;
                }
                return result;
            }
        }
    }
}
