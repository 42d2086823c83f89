/*
 * Tests ResolutionForm's loading and saving of resolution.txt ("WIDTHxHEIGHT") and fullscreen.txt
 * ("0" or "1"). The files sit in the folder that each test instance gets when it is constructed.
 * Some tests drive a shown form directly. Others open it modally through Show, whose handler
 * answers the dialog. After each dialog closes, the files are read back to check what Save wrote
 * and what Cancel or a refused entry left alone.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BranoTor.Tests
{
    public class ResolutionFormTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this initializer runs once before each
        /// test.
        /// </summary>
        private readonly string folder = Ui.CleanResources();

        private string Saved(string file)
        {
            return File.ReadAllText(Path.Combine(folder, file));
        }

        /// <summary>
        /// The handler is passed first because ShowDialog blocks until the dialog closes and then
        /// returns its result.
        /// </summary>
        private static DialogResult Show(ResolutionForm form, System.Action<Form> answer)
        {
            Ui.WhenShown("Resolution Settings", answer);
            return form.ShowDialog();
        }

        [Fact]
        public void FirstRunSaveWithPlaceholdersUntouchedWrites1680x920()
        {
            using (ResolutionForm form = new ResolutionForm())
            {
                // On a first run the width box is empty and the height box shows a gray 920.
                // Saving with both untouched must write 1680x920 and a fullscreen flag of 0.
                DialogResult result = Show(form, dialog => {
                    TextBox[] boxes = Ui.All<TextBox>(dialog);
                    Assert.Equal("", boxes[0].Text);
                    Assert.Equal(Color.Gray, boxes[1].ForeColor);
                    Assert.Equal("920", boxes[1].Text);
                    Ui.Click(dialog, "Save");
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("1680x920", Saved("resolution.txt"));
                Assert.Equal("0", Saved("fullscreen.txt"));
                Assert.Equal(1680, form.WidthValue);
                Assert.Equal(920, form.HeightValue);
            }
        }

        [Fact]
        public void SaveWritesSizeAndFlagThatANewDialogLoadsBackAndCancelWritesNothing()
        {
            using (ResolutionForm form = new ResolutionForm())
            {
                form.Show();
                TextBox[] boxes = Ui.All<TextBox>(form);
                // The height box gets focus and its text before the width box. The saved pair must
                // still come out as width first, "1280x720".
                boxes[1].Focus();
                boxes[1].Text = "720";
                boxes[0].Focus();
                boxes[0].Text = "1280";
                Ui.Click(form, "Save");
            }
            Assert.Equal("1280x720", Saved("resolution.txt"));

            // A new dialog must load the saved size back into the boxes, with the fullscreen box
            // unchecked.
            using (ResolutionForm form = new ResolutionForm())
            {
                TextBox[] boxes = Ui.All<TextBox>(form);
                Assert.Equal("1280", boxes[0].Text);
                Assert.Equal("720", boxes[1].Text);
                Assert.False(Ui.Find<CheckBox>(form).Checked);

                // Cancel after editing must return Cancel and leave the saved file unchanged.
                DialogResult result = Show(form, dialog => {
                    boxes[0].Text = "800";
                    Ui.Click(dialog, "Cancel");
                });
                Assert.Equal(DialogResult.Cancel, result);
            }
            Assert.Equal("1280x720", Saved("resolution.txt"));
        }

        [Fact]
        public void FullscreenTakesTheDisplaySizeAndANewDialogWithTheSavedFlagShowsItAgain()
        {
            Size display = Screen.PrimaryScreen.Bounds.Size;
            using (ResolutionForm form = new ResolutionForm())
            {
                form.Show();
                // Checking fullscreen fills the boxes with the primary screen's size. Typing 800
                // afterwards is ignored on save. On a 1920x1080 screen, for example, the file must
                // read "1920x1080" and the flag "1".
                Ui.Find<CheckBox>(form).Checked = true;
                TextBox[] boxes = Ui.All<TextBox>(form);
                Assert.Equal(display.Width.ToString(), boxes[0].Text);
                Assert.Equal(display.Height.ToString(), boxes[1].Text);

                boxes[0].Text = "800";
                Ui.Click(form, "Save");
                Assert.True(form.FullscreenValue);
            }
            Assert.Equal(display.Width + "x" + display.Height, Saved("resolution.txt"));
            Assert.Equal("1", Saved("fullscreen.txt"));

            // The saved flag reloads as checked, with the display height shown again.
            using (ResolutionForm form = new ResolutionForm())
            {
                Assert.True(Ui.Find<CheckBox>(form).Checked);
                Assert.Equal(display.Height.ToString(), Ui.All<TextBox>(form)[1].Text);
            }
        }

        [Fact]
        public void NonNumericInputIsRefusedAndNothingIsWritten()
        {
            using (ResolutionForm form = new ResolutionForm())
            {
                bool refused = false;
                DialogResult result = Show(form, dialog => {
                    // The non-numeric width makes Save raise the "Invalid resolution" warning.
                    // DialogResult must stay None, so the dialog remains open until Cancel.
                    Ui.All<TextBox>(dialog)[0].Text = "wide";
                    Ui.WhenShown("Invalid resolution", warning => { refused = true; warning.Close(); });
                    Ui.Click(dialog, "Save");
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                    Ui.Click(dialog, "Cancel");
                });

                Assert.True(refused);
                Assert.Equal(DialogResult.Cancel, result);
            }
            // The folder must still not exist, showing that a refused save writes no files.
            Assert.False(Directory.Exists(folder));
        }
    }
}
