/*
 * Draws a single text label at a physical position. Load reads the text, position, type, size and
 * colour, and Paint converts the position to screen pixels with a Mapper built from the area's
 * bounds and the display.
 */
using System;
using System.Drawing;
using System.IO;

namespace visual
{
    public class Text : Task
    {
        private string text;
        private int type;
        private int size;
        private Color color;
        private double px;
        private double py;
        public void Paint(System.Drawing.Graphics g, Display d, PhisArea a)
        {
            Font font;
            if (type == 1)
            {
                font = new Font("Arial", size);
            }
            else
            {
                font = new Font("Arial", size);

            }

            int x = 0;
            int y = 0;
            Mapper m = new Mapper(a.getXMin(), a.getXMax(), a.getYMin(), a.getYMax(), d);
            // phys_screen writes the screen point into x and y by reference, and the string is
            // drawn with its top-left corner there.
            m.phys_screen(px, py, ref x, ref y);
            g.DrawString(text, font, new SolidBrush(color), x, y);
        }

        /// <summary>
        /// Reads label and value lines in turn: the text, "px py", the type as an integer, the font
        /// size in points, and "r g b", such as "255 0 0" for red.
        /// </summary>
        public void Load(StreamReader sr)
        {
            string s = sr.ReadLine();
            text = sr.ReadLine().Trim();
            s = sr.ReadLine();
            s = sr.ReadLine().Trim();
            string r;
            string g;
            r = s.Substring(0, s.IndexOf(" ")).Trim();
            g = s.Substring(s.IndexOf(" ")).Trim();
            px = Parser.Parse(r);
            py = Parser.Parse(g);


            s = sr.ReadLine();
            type = int.Parse(sr.ReadLine().Trim());
            s = sr.ReadLine();
            size = int.Parse(sr.ReadLine().Trim());
            s = sr.ReadLine();
            s = sr.ReadLine().Trim();
            r = s.Substring(0, s.IndexOf(" ")).Trim();
            s = s.Substring(s.IndexOf(" ")).Trim();
            g = s.Substring(0, s.IndexOf(" ")).Trim();
            s = s.Substring(s.IndexOf(" ")).Trim();
            string b = s.Trim();
            color = Color.FromArgb(int.Parse(r), int.Parse(g), int.Parse(b));
        }
    }
}
