using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BranoTor.Tests
{
    /// <summary>Drives modal dialogs from a test, as a user would.</summary>
    internal static class Ui
    {
        /// <summary>Runs answer on the next modal form whose title is given, once it is shown.</summary>
        public static void WhenShown(string title, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == title);
                if (dialog != null)
                {
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string text = null) where T : Control
        {
            return All<T>(parent).First(c => text == null || c.Text == text);
        }

        public static T[] All<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>()
                .SelectMany(c => new[] { c }.Concat(All<Control>(c))).OfType<T>().ToArray();
        }

        /// <summary>A click moves focus to the button before it fires.</summary>
        public static void Click(Control parent, string text)
        {
            Button button = Find<Button>(parent, text);
            button.Focus();
            button.PerformClick();
        }

        /// <summary>The folder beside the exe that ResolutionForm saves into, removed so each test starts afresh.</summary>
        public static string CleanResources()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            return folder;
        }
    }
}
