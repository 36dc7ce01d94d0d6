using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

namespace AxManager
{
    /// <summary>
    /// Fonts of one family, loaded from the font file beside the program, or the default
    /// sans-serif family when the file is not there. CustomFonts keeps the order of the
    /// InitializeFont calls.
    /// </summary>
    public static class FontManager
    {
        public static List<System.Drawing.Font> CustomFonts = new List<System.Drawing.Font>();

        private static PrivateFontCollection _fontCollection = new PrivateFontCollection();
        private static FontFamily _fontFamily = FontFamily.GenericSansSerif;

        public static void InitializeFont(string file, float size, FontStyle style = FontStyle.Regular)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (_fontCollection.Families.Length == 0 && File.Exists(path))
            {
                _fontCollection.AddFontFile(path);
                _fontFamily = _fontCollection.Families[0];
            }

            CustomFonts.Add(new System.Drawing.Font(_fontFamily, size, style));
        }

        public static void ApplyControlFont(Control control, int index)
        {
            control.Font = CustomFonts[index];
        }

        /// <summary>
        /// Gives the control and every control under it CustomFonts[index]; without an index each
        /// keeps its own size and style and takes the loaded family.
        /// </summary>
        public static void ApplyGlobalFont(Control control, int index = -1)
        {
            if (index < 0)
            {
                control.Font = new System.Drawing.Font(_fontFamily, control.Font.Size, control.Font.Style);
            }
            else
            {
                control.Font = CustomFonts[index];
            }

            foreach (Control child in control.Controls)
            {
                ApplyGlobalFont(child, index);
            }
        }
    }
}
