using System;
using System.Windows.Forms;

namespace SELVARIA.Deployment.Updating
{
    /// <summary>
    /// The prompt shown when an update is available: names the host's product and offers one
    /// button for each answer. A button sets Answer and closes with OK; closing otherwise gives Cancel.
    /// </summary>
    public class UpdateAvailableDialog : Form
    {
        readonly Label productLabel = new Label { AutoSize = true };

        public UpdateAvailableDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(productLabel);
            foreach (NewVersionAvailableAnswer answer in Enum.GetValues(typeof(NewVersionAvailableAnswer)))
            {
                if (answer == NewVersionAvailableAnswer.None)
                    continue;
                var button = new Button { Text = answer.ToString(), AutoSize = true, Name = answer.ToString() };
                button.Click += (sender, e) =>
                {
                    Answer = answer;
                    DialogResult = DialogResult.OK;
                };
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
        }

        UpdateEngineBase host;

        public UpdateEngineBase Host
        {
            get => host;
            set
            {
                host = value;
                Text = productLabel.Text = value?.ProductName;
            }
        }

        public NewVersionAvailableAnswer Answer { get; set; }
    }
}
