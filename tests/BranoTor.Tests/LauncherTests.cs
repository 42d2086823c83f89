/*
 * Tests the launcher window, message boxes, painted controls, resources and account defaults
 * in-process with xUnit. One test instead drives two real launcher processes through the external
 * xdotool program. That test locates windows by name and clicks by pointer position. Dialog tests
 * pass a handler for a window title before opening the modal form. This is needed because
 * ShowDialog and the message box calls block until the window closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BranoTor.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void MainWindowHasSettingsPageWhoseResolutionButtonOpensTheDialogAndShowsTheSavedSize()
        {
            Ui.CleanResources();
            using (Form1 window = new Form1())
            {
                window.Show();
                Assert.Equal("BranoTor", window.Text);
                Assert.NotNull(window.Icon);
                DarkTabControl tabs = Ui.Find<DarkTabControl>(window);
                Assert.Equal("Settings", tabs.TabPages.Cast<TabPage>().Single().Text);

                Form opened = null;
                // This handler is passed before the click, because PerformClick runs the handler's
                // ShowDialog call, which does not return until the dialog closes.
                Ui.WhenShown("Resolution Settings", dialog => { opened = dialog; Ui.Click(dialog, "Save"); });
                Ui.Find<Button>(tabs.TabPages[0], "Resolution").PerformClick();

                Assert.IsType<ResolutionForm>(opened);
                // With no saved files, the dialog's Save yields 1680x920, the same value the
                // first-run test expects on disk. The label therefore shows that size with no
                // fullscreen suffix.
                Assert.Contains(tabs.TabPages[0].Controls.OfType<Label>(), l => l.Text == "1680x920");
            }
        }

        [Fact]
        public void SecondCopyIsRefusedAndEndsAfterOk()
        {
            // The first launcher must stay alive while the second copy shows its Warning and
            // exits.
            using (Process first = StartLauncher())
            {
                try
                {
                    // Mono names its first window after the process, once the duplicate check is behind it.
                    Xdotool("search --sync --all --pid " + first.Id + " --name ^BranoTor$");
                    using (Process second = StartLauncher())
                    {
                        // Waits for a visible window named Warning, pauses one second, moves the
                        // pointer to offset 160,106 within that window and clicks. The second
                        // process must then exit within 20 seconds.
                        Xdotool("search --sync --onlyvisible --name ^Warning$ sleep 1 mousemove --window %1 160 106 click 1");
                        Assert.True(second.WaitForExit(20000));
                        Assert.False(first.HasExited);
                    }
                }
                finally
                {
                    // Kills the first launcher even when an assertion fails, so no process
                    // outlives the test.
                    if (!first.HasExited)
                    {
                        first.Kill();
                    }
                }
            }
        }

        private static Process StartLauncher()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Starts the executable named BranoTor in the test output folder, passing BranoTor.exe
            // as its argument. The working directory is set to that folder, so any relative paths
            // the launcher uses resolve there.
            return Process.Start(new ProcessStartInfo(Path.Combine(folder, "BranoTor"), "BranoTor.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false
            });
        }

        private static void Xdotool(string arguments)
        {
            // A timeout after 30 seconds or a nonzero exit code fails the test. A search with
            // --sync only returns once a matching window exists.
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                Assert.True(xdotool.WaitForExit(30000));
                Assert.Equal(0, xdotool.ExitCode);
            }
        }

        [Fact]
        public void ShowBoxShowsTheMessageUnderItsTitleUntilOkCentredOnAVisibleFormElseOnTheScreen()
        {
            Form shown = null;
            string message = null;
            Ui.WhenShown("Warning", box => {
                shown = box;
                message = Ui.Find<Label>(box).Text;
                Ui.Click(box, "OK");
            });
            // No visible form exists here, so the box has no owner. It must centre on the screen
            // and be disposed once ShowBox returns.
            CustomMessageBox.ShowBox("The launcher is already running.", "Warning");

            Assert.IsType<CustomMessageBox>(shown);
            Assert.Equal("The launcher is already running.", message);
            Assert.Equal(FormStartPosition.CenterScreen, shown.StartPosition);
            Assert.True(shown.IsDisposed);

            using (Form window = new Form())
            {
                window.Show();
                Form owner = null;
                Ui.WhenShown("Message", box => { shown = box; owner = box.Owner; Ui.Click(box, "OK"); });
                // With a visible form open, the box must take that form as owner and centre on it.
                // The title defaults to "Message" when none is passed.
                CustomMessageBox.ShowBox("Saved.");
                Assert.Same(window, owner);
                Assert.Equal(FormStartPosition.CenterParent, shown.StartPosition);
            }
        }

        [Fact]
        public void ShowConfirmReturnsTheAnswerOfTheButtonClicked()
        {
            Ui.WhenShown("Confirm", dialog => Ui.Click(dialog, "Yes"));
            // ShowConfirm must return the DialogResult of whichever button closed it, Yes or No.
            Assert.Equal(DialogResult.Yes, CustomMessageBox.ShowConfirm("Delete?"));

            Ui.WhenShown("Confirm", dialog => Ui.Click(dialog, "No"));
            Assert.Equal(DialogResult.No, CustomMessageBox.ShowConfirm("Delete?"));
        }

        [Fact]
        public void ProgressBarFillsValueOverMaximumOfItsWidthInGold()
        {
            // A value of 30 out of 100 on a 200-pixel bar fills 200*30/100 = 60 pixels. Column 59
            // must therefore be GoldBright and column 60 the Surface colour.
            using (ColoredProgressBar bar = new ColoredProgressBar { Width = 200, Height = 20, Maximum = 100, Value = 30 })
            using (Bitmap bitmap = new Bitmap(200, 20))
            {
                bar.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 20));
                Assert.Equal(LauncherTheme.GoldBright.ToArgb(), bitmap.GetPixel(59, 10).ToArgb());
                Assert.Equal(LauncherTheme.Surface.ToArgb(), bitmap.GetPixel(60, 10).ToArgb());
            }
        }

        [Fact]
        public void TabControlPaintsTheSelectedHeaderGoldAndTheOthersAndThePageDark()
        {
            using (DarkTabControl tabs = new DarkTabControl { Width = 300, Height = 120 })
            using (Bitmap bitmap = new Bitmap(300, 120))
            {
                tabs.TabPages.Add("Settings");
                tabs.TabPages.Add("Accounts");
                // CreateControl gives the tab control a handle, which GetTabRect needs.
                tabs.CreateControl();
                tabs.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 120));

                // Samples 5 pixels right of and 15 below each header's top-left corner. The
                // selected header must read gold, with high red, middling green and low blue. The
                // other header must be dark, below brightness 0.2. Point 150,100 inside the page
                // must be exactly Background.
                Color selected = bitmap.GetPixel(tabs.GetTabRect(0).Left + 5, tabs.GetTabRect(0).Top + 15);
                Color other = bitmap.GetPixel(tabs.GetTabRect(1).Left + 5, tabs.GetTabRect(1).Top + 15);
                Assert.True(selected.R > 150 && selected.G > 100 && selected.B < 100, "selected header " + selected);
                Assert.True(other.GetBrightness() < 0.2, "other header " + other);
                Assert.Equal(LauncherTheme.Background.ToArgb(), bitmap.GetPixel(150, 100).ToArgb());
            }
        }

        [Fact]
        public void EveryResourceLoads()
        {
            // Reflection finds every static non-public Bitmap or Icon property on Resources. The
            // fixed count of 29 must change whenever an image resource is added or removed.
            PropertyInfo[] images = typeof(Properties.Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(Bitmap) || p.PropertyType == typeof(Icon)).ToArray();

            Assert.Equal(29, images.Length);
            Assert.All(images, p => Assert.NotNull(p.GetValue(null)));
        }

        [Fact]
        public void EachNewAccountGetsItsOwnIdAndTheDefaults()
        {
            Account account = new Account();
            // Two new accounts must get different Ids. A new account starts with the server and
            // character position defaults shown.
            Assert.NotEqual(account.Id, new Account().Id);
            Assert.Equal("TalbeRex", account.Server);
            Assert.Equal("Center", account.CharacterPosition);
        }
    }
}
