using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SVM
{
    /// <summary>
    /// A small dialog that shows a message, runs its BackgroundWorker once shown, and closes when
    /// that work has completed.
    /// </summary>
    public class frmLoad : Form
    {
        public BackgroundWorker BackgroundWorker { get; } = new BackgroundWorker();

        public frmLoad(string message)
        {
            Text = "SVM";
            ClientSize = new Size(300, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Shown += (sender, e) => BackgroundWorker.RunWorkerAsync();
            BackgroundWorker.RunWorkerCompleted += (sender, e) => Close();
        }
    }
}
