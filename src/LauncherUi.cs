using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// The track fills the whole client area, and the gold fill grows from the left edge in proportion
/// to Value/Maximum.
/// </summary>
public class ColoredProgressBar : ProgressBar
{
    public ColoredProgressBar()
    {
        // Owner-drawn progress: avoids white bar with dark theme text.
        SetStyle(ControlStyles.UserPaint, true);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Rectangle rect = ClientRectangle;
        Graphics g = e.Graphics;

        // Filled track (dark), then a saturated gold fill — no theme default white bar.
        using (SolidBrush track = new SolidBrush(BranoTor.LauncherTheme.Surface))
        {
            g.FillRectangle(track, rect);
        }

        // Value above zero means Maximum is at least Value and so also above zero, so the division
        // never sees zero. Example: width 200, Value 30, Maximum 100 gives a 60-pixel fill, and
        // the cast drops any fraction.
        if (Value > 0)
        {
            Rectangle fillRect = new Rectangle(rect.X, rect.Y,
                (int)(rect.Width * ((double)Value / Maximum)), rect.Height);
            using (SolidBrush fill = new SolidBrush(BranoTor.LauncherTheme.GoldBright))
            {
                g.FillRectangle(fill, fillRect);
            }
        }
    }
}

/// <summary>
/// Every header is painted here, not by the system. Fixed size mode makes each header 100×30
/// whatever its caption, so long captions end in an ellipsis.
/// </summary>
public class DarkTabControl : TabControl
{
    private const int WS_EX_COMPOSITED = 0x02000000;

    public DarkTabControl()
    {
        // AllPaintingInWmPaint skips the separate background erase. ResizeRedraw repaints the
        // whole control on every resize, so the page fill below keeps up with the new size.
        SetStyle(ControlStyles.UserPaint |
                 ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.OptimizedDoubleBuffer |
                 ControlStyles.ResizeRedraw, true);
        DoubleBuffered = true;
        DrawMode = TabDrawMode.OwnerDrawFixed;
        ItemSize = new Size(100, 30);
        SizeMode = TabSizeMode.Fixed;
        Font = BranoTor.LauncherTheme.ButtonFont;
    }
    /// <summary>
    /// Composited painting eliminates the "box inside box" blink when the
    /// tab headers are owner-drawn one at a time. WS_EX_COMPOSITED makes
    /// the control paint to an offscreen buffer that is blitted to the
    /// screen ALL-AT-ONCE, so every tab header lands on the screen in the
    /// same frame.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= WS_EX_COMPOSITED;
            return cp;
        }
    }

  
    protected override void OnPaint(PaintEventArgs e)
    {
        // Clear with the theme background so the entire header strip
        // area behind the tabs is dark (not the default light WS).
        e.Graphics.Clear(BranoTor.LauncherTheme.Background);

        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // The selected tab gets a gold gradient with dark ink text and a stronger sheen. Other
        // tabs get a dark gradient with normal text.
        for (int i = 0; i < TabCount; i++)
        {
            Rectangle tabRect = GetTabRect(i);
            bool selected = i == SelectedIndex;

            Color topColor = selected ? BranoTor.LauncherTheme.GoldBright : Color.FromArgb(28, 24, 22);
            Color bottomColor = selected ? BranoTor.LauncherTheme.GoldDeep : BranoTor.LauncherTheme.Surface;
            Color textColor = selected ? BranoTor.LauncherTheme.Ink : BranoTor.LauncherTheme.Text;
            Color borderColor = selected ? Color.FromArgb(255, 207, 93) : BranoTor.LauncherTheme.Border;

            using (var gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tabRect, topColor, bottomColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(gradientBrush, tabRect);
            }

            // A translucent white line two pixels inside the top edge gives a highlight, with
            // alpha 120 on the selected tab and 45 otherwise.
            using (var sheenPen = new Pen(Color.FromArgb(selected ? 120 : 45, Color.White)))
            {
                e.Graphics.DrawLine(sheenPen, tabRect.Left + 2, tabRect.Top + 2, tabRect.Right - 3, tabRect.Top + 2);
            }

            using (var borderPen = new Pen(borderColor))
            {
                e.Graphics.DrawRectangle(borderPen, tabRect);
            }

            TextRenderer.DrawText(
                e.Graphics,
                TabPages[i].Text,
                BranoTor.LauncherTheme.ButtonFont,
                tabRect,
                textColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
        }

        // Headers sit on one row of equal height, so the first tab's bottom marks where the page
        // area starts, and everything below it is repainted dark. With no tabs it starts at the top.
        int pageTop = TabCount > 0 ? GetTabRect(0).Bottom : 0;
        Rectangle pageRect = new Rectangle(0, pageTop, Width, Height - pageTop);
        using (Brush pageBrush = new SolidBrush(BranoTor.LauncherTheme.Background))
        {
            e.Graphics.FillRectangle(pageBrush, pageRect);
        }
    }

}

namespace BranoTor
{
    /// <summary>Modern dialog chrome for info, error, prompts, and yes/no (TalbeRex look).</summary>
    public class CustomMessageBox : Form
    {
        /// <summary>
        /// A fixed 320×160 dialog, with the message label across the top 70 pixels and a single OK
        /// button below it.
        /// </summary>
        public CustomMessageBox(string message, string title = "Message")
        {
            Text = title;
            Size = new Size(320, 160);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            BackColor = LauncherTheme.Surface;
            MaximizeBox = false;
            MinimizeBox = false;

            Label lbl = new Label
            {
                Text = message,
                AutoSize = false,
                Dock = DockStyle.Top,
                Height = 70,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = LauncherTheme.Text
            };

            Button btnOk = new Button
            {
                Text = "OK",
                Width = 90,
                Height = 32,
                BackColor = LauncherTheme.Gold,
                ForeColor = LauncherTheme.Text,
                FlatStyle = FlatStyle.Flat
            };
            LauncherTheme.StylePrimaryButton(btnOk);
            // ClientSize here is the client area of the 320×160 form, so the button is centered
            // horizontally at y 90, just under the label.
            btnOk.Location = new Point((ClientSize.Width - btnOk.Width) / 2, 90);
            btnOk.Anchor = AnchorStyles.Bottom;
            btnOk.Click += (s, e) => Close();

            Controls.Add(lbl);
            Controls.Add(btnOk);
        }

        /// <summary>
        /// Modal Yes/No.
        ///
        /// Pass the caller's own window as <paramref name="owner"/> so the
        /// dialog appears in front of, and centered on, the form that raised it.
        /// Without one, <see cref="ResolveDialogOwner"/> picks a visible form.
        /// </summary>
        public static DialogResult ShowConfirm(string message, string title = "Confirm", IWin32Window owner = null)
        {
            // Closing with the title-bar X makes ShowDialog return Cancel rather than No, so
            // callers should test for Yes.
            var confirmResult = DialogResult.No;
            using (Form f = new Form())
            {
                f.Text = title;
                f.Size = new Size(320, 160);
                f.StartPosition = ResolveDialogOwner(owner) != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.BackColor = LauncherTheme.Surface;
                f.MaximizeBox = false;
                f.MinimizeBox = false;
                f.ShowInTaskbar = false;
                // TopMost keeps the prompt above other windows even when no owner is found.
                f.TopMost = true;

                Label lbl = new Label
                {
                    Text = message,
                    AutoSize = false,
                    Dock = DockStyle.Top,
                    Height = 70,
                    TextAlign = ContentAlignment.MiddleCenter,
                    ForeColor = LauncherTheme.Text
                };

                // Setting DialogResult on a button closes the modal form when it is clicked, and
                // that value becomes ShowDialog's return.
                Button btnYes = new Button
                {
                    Text = "Yes",
                    Width = 90,
                    Height = 32,
                    Location = new Point(60, 90),
                    BackColor = LauncherTheme.Gold,
                    ForeColor = LauncherTheme.Text,
                    FlatStyle = FlatStyle.Flat,
                    DialogResult = DialogResult.Yes
                };
                LauncherTheme.StylePrimaryButton(btnYes);

                Button btnNo = new Button
                {
                    Text = "No",
                    Width = 90,
                    Height = 32,
                    Location = new Point(170, 90),
                    BackColor = Color.FromArgb(60, 60, 60),
                    ForeColor = LauncherTheme.Text,
                    FlatStyle = FlatStyle.Flat,
                    DialogResult = DialogResult.No
                };
                LauncherTheme.StyleSecondaryButton(btnNo);

                f.Controls.Add(lbl);
                f.Controls.Add(btnYes);
                f.Controls.Add(btnNo);

                // Owner-bound ShowDialog parents the dialog to the right window
                // so it stacks above it. Without an owner, fall back to the
                // plain screen-center overload.
                IWin32Window resolvedOwner = ResolveDialogOwner(owner);
                confirmResult = resolvedOwner != null
                    ? f.ShowDialog(resolvedOwner)
                    : f.ShowDialog();
            }
            return confirmResult;
        }

        /// <summary>
        /// Modal message.
        ///
        /// Same rule as <see cref="ShowConfirm"/>: the dialog is parented to
        /// the owner (or a resolved visible form) and centered on it; with no
        /// form available it is centered on the screen.
        /// </summary>
        public static void ShowBox(string message, string title = "Message", IWin32Window owner = null)
        {
            using (CustomMessageBox mb = new CustomMessageBox(message, title))
            {
                IWin32Window resolvedOwner = ResolveDialogOwner(owner);
                mb.StartPosition = resolvedOwner != null
                    ? FormStartPosition.CenterParent
                    : FormStartPosition.CenterScreen;
                if (resolvedOwner != null)
                {
                    mb.ShowDialog(resolvedOwner);
                }
                else
                {
                    mb.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Pick a sensible modal owner when the caller didn't pass one:
        /// the active form if visible, otherwise the first visible form in
        /// <see cref="Application.OpenForms"/>, otherwise none.
        /// </summary>
        private static IWin32Window ResolveDialogOwner(IWin32Window owner)
        {
            if (owner != null)
            {
                return owner;
            }

            Form active = Form.ActiveForm;
            if (active != null && active.Visible)
            {
                return active;
            }

            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible)
                {
                    return form;
                }
            }

            return null;
        }
    }

    /// <summary>Native display query so launch size matches hardware resolution, not DPI-scaled WinForms bounds.</summary>
    internal static class DisplayResolution
    {
        /// <summary>
        /// Mode -1 asks for the mode currently in use rather than an entry from the list of
        /// supported modes.
        /// </summary>
        private const int EnumCurrentSettings = -1;
        private const int CchDevName = 32;
        private const int CchFormName = 32;

        /// <summary>
        /// Field order and sizes mirror the native display mode structure. Ansi marshalling makes
        /// both name fields 32 single-byte characters, matching the Ansi entry point declared
        /// below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DevMode
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CchDevName)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CchFormName)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DevMode devMode);

        /// <summary>
        /// The project is DPI unaware, so Screen bounds can be scaled, while the native mode
        /// reports real pixels. If that query fails, it falls back to the screen holding the given
        /// control, or else to the screen containing point (0,0).
        /// </summary>
        public static Size GetPrimaryScreenResolution(IWin32Window fallbackWindow = null)
        {
            Screen primary = Screen.PrimaryScreen;
            if (primary != null && TryGetPhysicalResolution(primary.DeviceName, out Size size))
            {
                return size;
            }

            Rectangle bounds;
            if (fallbackWindow is Control control)
            {
                bounds = Screen.GetBounds(control);
            }
            else
            {
                bounds = Screen.GetBounds(Point.Empty);
            }
            return bounds.Size;
        }

        private static bool TryGetPhysicalResolution(string deviceName, out Size resolution)
        {
            // dmSize must hold the managed struct size so the API knows which layout it is
            // filling.
            DevMode devMode = new DevMode { dmSize = (short)Marshal.SizeOf(typeof(DevMode)) };
            if (EnumDisplaySettings(deviceName, EnumCurrentSettings, ref devMode))
            {
                int width = devMode.dmPelsWidth;
                int height = devMode.dmPelsHeight;
                // Zero or negative dimensions count as failure, so the caller falls back to Screen
                // bounds.
                if (width > 0 && height > 0)
                {
                    resolution = new Size(width, height);
                    return true;
                }
            }

            resolution = Size.Empty;
            return false;
        }
    }
}
