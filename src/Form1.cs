/*
 * Builds the launcher's fixed-size main window: a dark tab control filling the form, holding one
 * Settings page with an absolutely placed Resolution button and an empty label beside it. The
 * button's handler opens ResolutionForm modally over this window. It copies the dialog's values
 * into the label only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoTor
{
    /// <summary>
    /// The launcher's main window: a Settings page whose Resolution button opens the resolution dialog and shows
    /// the size it saved.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            this.Text = "BranoTor";
            this.Icon = Properties.Resources.Archlord;
            this.BackColor = LauncherTheme.Background;
            this.Size = new Size(640, 400);
            // A fixed border with no maximise box keeps the window at 640x400, so the controls
            // placed at fixed Left and Top positions stay where they were put.
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            DarkTabControl tabs = new DarkTabControl { Dock = DockStyle.Fill };
            TabPage settingsPage = new TabPage("Settings") { BackColor = LauncherTheme.Background };

            Button btnResolution = new Button { Text = "Resolution", Left = 20, Top = 20, Width = 120, Height = 32 };
            LauncherTheme.StylePrimaryButton(btnResolution);
            Label lblResolution = new Label { Left = 160, Top = 28, AutoSize = true, ForeColor = LauncherTheme.Text };

            btnResolution.Click += delegate(object s, EventArgs e) {
                // The dialog's values are read inside the using block, before it is disposed; for
                // example, 1280, 720 and fullscreen on give "1280x720 (fullscreen)".
                using (ResolutionForm resolutionForm = new ResolutionForm())
                {
                    // Any other result, such as Cancel, leaves the label's previous text
                    // unchanged.
                    if (resolutionForm.ShowDialog(this) == DialogResult.OK)
                    {
                        lblResolution.Text = resolutionForm.WidthValue + "x" + resolutionForm.HeightValue
                            + (resolutionForm.FullscreenValue ? " (fullscreen)" : "");
                    }
                }
            };

            settingsPage.Controls.Add(btnResolution);
            settingsPage.Controls.Add(lblResolution);
            tabs.TabPages.Add(settingsPage);
            this.Controls.Add(tabs);
        }
    }
}
