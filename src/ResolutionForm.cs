/*
 * Shows a modal dialog for choosing a width, a height and a fullscreen flag, loading them from two
 * text files in a Resources folder beside the executable and writing them back on Save. The
 * constructor builds every control and wires all behaviour through closures over its local
 * controls. Only the Save handler sets WidthValue, HeightValue and FullscreenValue and closes with
 * OK. Cancel ends the dialog through its DialogResult, leaving those properties at zero and false.
 * While fullscreen is checked, the primary screen size from DisplayResolution replaces the typed
 * values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BranoTor
{
    public class ResolutionForm : Form
    {
        /// <summary>
        /// Stores the size as "WIDTHxHEIGHT", for example "1920x1080"; fullscreenFile next to it
        /// stores "1" or "0".
        /// </summary>
        private string resolutionFile;
        private string fullscreenFile;

        public int WidthValue { get; private set; }
        public int HeightValue { get; private set; }
        public bool FullscreenValue { get; private set; }

        public ResolutionForm()
        {
            resolutionFile = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "Resources",
                "resolution.txt"
            );

            fullscreenFile = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "Resources",
                "fullscreen.txt"
            );

            this.Text = "Resolution Settings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(320, 240);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            Label lblWidth = new Label { Text = "Width:", Left = 20, Top = 25, ForeColor = LauncherTheme.Text, AutoSize = true };
            Label lblHeight = new Label { Text = "Height:", Left = 20, Top = 65, ForeColor = LauncherTheme.Text, AutoSize = true };

            TextBox txtWidth = new TextBox { Left = 100, Top = 20, Width = 150, Height = 25, BackColor = LauncherTheme.Background, BorderStyle = BorderStyle.FixedSingle, ForeColor = LauncherTheme.Text };
            TextBox txtHeight = new TextBox { Left = 100, Top = 60, Width = 150, Height = 25, BackColor = LauncherTheme.Background, BorderStyle = BorderStyle.FixedSingle, ForeColor = LauncherTheme.Text };

            // "1920x1080" splits into two parts and fills 1920 and 1080. Input such as "1920x" or
            // "abc" fails the check, and any read error is swallowed, so both boxes stay empty
            // with no placeholder.
            if (File.Exists(resolutionFile))
            {
                try
                {
                    string content = File.ReadAllText(resolutionFile).Trim();
                    string[] parts = content.Split('x');

                    if (parts.Length == 2 &&
                        int.TryParse(parts[0], out int savedWidth) &&
                        int.TryParse(parts[1], out int savedHeight))
                    {
                        txtWidth.Text = savedWidth.ToString();
                        txtHeight.Text = savedHeight.ToString();
                    }
                }
                catch { }
            }
            else
            {
                // Gray text marks a placeholder rather than user input. The focus handlers clear
                // it when the box is entered and restore it when the box is left blank, and Save
                // relies on the same gray test.
                txtWidth.Text = "1680";
                txtHeight.Text = "920";

                txtWidth.ForeColor = Color.Gray;
                txtHeight.ForeColor = Color.Gray;

                txtWidth.GotFocus += delegate(object s, EventArgs e) {
                    if (txtWidth.ForeColor == Color.Gray) { txtWidth.Text = ""; txtWidth.ForeColor = LauncherTheme.Text; }
                };
                txtWidth.LostFocus += delegate(object s, EventArgs e) {
                    if (string.IsNullOrWhiteSpace(txtWidth.Text)) { txtWidth.Text = "1680"; txtWidth.ForeColor = Color.Gray; }
                };

                txtHeight.GotFocus += delegate(object s, EventArgs e) {
                    if (txtHeight.ForeColor == Color.Gray) { txtHeight.Text = ""; txtHeight.ForeColor = LauncherTheme.Text; }
                };
                txtHeight.LostFocus += delegate(object s, EventArgs e) {
                    if (string.IsNullOrWhiteSpace(txtHeight.Text)) { txtHeight.Text = "920"; txtHeight.ForeColor = Color.Gray; }
                };
            }

            // The box is checked only when the trimmed file content is exactly "1"; a missing file
            // or any other content leaves it unchecked.
            CheckBox chkFullscreen = new CheckBox
            {
                Text = "Fullscreen",
                Left = 100,
                Top = 95,
                AutoSize = true,
                Checked = File.Exists(fullscreenFile) && File.ReadAllText(fullscreenFile).Trim() == "1",
                BackColor = LauncherTheme.Background,
                ForeColor = LauncherTheme.Text
            };

            Button btnSave = new Button { Text = "Save", Left = 60, Width = 80, Top = 150, FlatStyle = FlatStyle.Flat, BackColor = LauncherTheme.Gold, ForeColor = LauncherTheme.Text };
            Button btnCancel = new Button { Text = "Cancel", Left = 160, Width = 80, Top = 150, DialogResult = DialogResult.Cancel, FlatStyle = FlatStyle.Flat, BackColor = LauncherTheme.Gold, ForeColor = LauncherTheme.Text };

            LauncherTheme.StylePrimaryButton(btnSave);
            LauncherTheme.StyleSecondaryButton(btnCancel);

            // Resetting the colour to theme text makes the screen-size values count as real input,
            // so Save and the focus handlers no longer treat them as gray placeholders.
            Action applyFullscreenResolution = delegate() {
                Size fullRes = DisplayResolution.GetPrimaryScreenResolution(this);
                txtWidth.Text = fullRes.Width.ToString();
                txtHeight.Text = fullRes.Height.ToString();
                txtWidth.ForeColor = LauncherTheme.Text;
                txtHeight.ForeColor = LauncherTheme.Text;
            };

            if (chkFullscreen.Checked)
            {
                applyFullscreenResolution();
            }

            // Unchecking does not restore earlier values; the screen size stays in the boxes.
            chkFullscreen.CheckedChanged += delegate(object s, EventArgs e) {
                if (chkFullscreen.Checked)
                {
                    applyFullscreenResolution();
                }
            };

            btnSave.Click += delegate(object s, EventArgs e) {
                // Applying it again here means the stored size always matches the current primary
                // screen, even if the boxes were edited after the box was ticked.
                if (chkFullscreen.Checked)
                {
                    applyFullscreenResolution();
                }

                // A box still gray is saved as its placeholder default, so an untouched new dialog
                // saves 1680x920.
                string widthText = txtWidth.ForeColor == Color.Gray ? "1680" : txtWidth.Text;
                string heightText = txtHeight.ForeColor == Color.Gray ? "920" : txtHeight.Text;

                int width;
                int height;

                // If either box holds non-numeric text, a warning appears, the dialog stays open,
                // and the properties and files are left unchanged.
                if (int.TryParse(widthText, out width) && int.TryParse(heightText, out height))
                {
                    WidthValue = width;
                    HeightValue = height;
                    FullscreenValue = chkFullscreen.Checked;

                    // Creates the Resources folder before the first write, when neither file
                    // exists yet.
                    Directory.CreateDirectory(Path.GetDirectoryName(resolutionFile));
                    File.WriteAllText(resolutionFile, width + "x" + height);
                    File.WriteAllText(fullscreenFile, FullscreenValue ? "1" : "0");

                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show(this, "Please enter valid numbers.", "Invalid resolution", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };

            this.Controls.Add(lblWidth);
            this.Controls.Add(lblHeight);
            this.Controls.Add(txtWidth);
            this.Controls.Add(txtHeight);
            this.Controls.Add(chkFullscreen);
            this.Controls.Add(btnSave);
            this.Controls.Add(btnCancel);
            this.BackColor = LauncherTheme.Background;
            // Focusing the width box on show fires its GotFocus handler, so on a first run its
            // placeholder clears at once.
            this.Shown += delegate(object s, EventArgs e) {
                txtWidth.Focus();
            };
        }
    }
}
