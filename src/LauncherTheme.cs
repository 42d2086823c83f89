/*
 * Holds the launcher's shared colours and one bold button font as static read-only values. Two
 * public helpers give a button the primary or secondary look, and both pass through one private
 * routine that sets the same four properties.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoTor
{
    /// <summary>The launcher's colours and button looks: dark warm surfaces, light text, gold accents.</summary>
    public static class LauncherTheme
    {
        public static readonly Color Background = Color.FromArgb(18, 15, 13);
        public static readonly Color Surface = Color.FromArgb(36, 31, 27);
        public static readonly Color Text = Color.FromArgb(236, 228, 212);
        /// <summary>Dark text on gold.</summary>
        public static readonly Color Ink = Color.FromArgb(24, 18, 10);
        public static readonly Color Gold = Color.FromArgb(212, 165, 60);
        public static readonly Color GoldBright = Color.FromArgb(240, 190, 75);
        public static readonly Color GoldDeep = Color.FromArgb(150, 105, 30);
        public static readonly Color Border = Color.FromArgb(70, 60, 50);
        /// <summary>
        /// This one Font object is assigned to every styled button, so all of them share a single
        /// instance.
        /// </summary>
        public static readonly Font ButtonFont = new Font("Segoe UI", 9F, FontStyle.Bold);

        public static void StylePrimaryButton(Button button)
        {
            // Primary buttons get gold backs, dark ink text and a brighter gold border.
            StyleButton(button, Gold, Ink, Color.FromArgb(255, 207, 93));
        }

        public static void StyleSecondaryButton(Button button)
        {
            StyleButton(button, Surface, Text, Border);
        }

        private static void StyleButton(Button button, Color back, Color fore, Color border)
        {
            // FlatStyle.Flat must be set, because FlatAppearance.BorderColor only takes effect on
            // flat buttons.
            button.FlatStyle = FlatStyle.Flat;
            button.BackColor = back;
            button.ForeColor = fore;
            button.FlatAppearance.BorderColor = border;
            button.Font = ButtonFont;
        }
    }
}
