/*
 * Draws a colour-filled map of a gridded value field and its legend, using settings that Load
 * reads from a task description stream. Paint builds a Palette from the scale file and the
 * begin/end range, and draws its legend 20 pixels to the right of the display area. It then reads
 * the grid file, and when both the grid and the palette loaded, has the grid rasterize itself into
 * a bitmap that is stretched over the display rectangle.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;



namespace visual
{
    public class Contour : Task
    {
        private string locationOfGRDFile;
        private string scaleForVizualization;
        private double begin;
        private double end;
        public void Paint(System.Drawing.Graphics g, Display display,PhisArea a)
        {
            
            // Passing true makes the palette take its level values from begin and end instead of
            // the scale file's header.
            Palette p = new Palette(Environment.CurrentDirectory + "\\" + scaleForVizualization,begin,end,true);
            p.OnPaint(g, display.getX() + display.getWidth() + 20, display.getY());
            // Kept as a fallback: if openFile throws, this unloaded 0x0 grid remains and nothing
            // is drawn.
            InputDataFile gridDataFile = new InputDataFile(0,0);
            try
            {
                gridDataFile = gridDataFile.openFile(Environment.CurrentDirectory + "\\" + locationOfGRDFile);
            }
            catch (Exception e)
            {
                // Read failures are appended to errors.txt in the working directory rather than
                // thrown.
                string path_of_error = Environment.CurrentDirectory + "\\errors.txt";
                if (!File.Exists(path_of_error))
                {
                    FileStream fs = File.Create(path_of_error);
                    fs.Close();
                }
                FileStream f = File.Open(path_of_error, FileMode.Append);
                byte[] error = new System.Text.UTF8Encoding(true).GetBytes(e.ToString() + "Exception during reading .grd");
                f.Write(error, 0, error.Length);
                f.Close();
            }
            if (gridDataFile != null)
            {
                if (gridDataFile.isLoaded() == true && p.colors != null)
                {
                    if (gridDataFile.isCalculated() == false)
                    {
                        gridDataFile.calculate(p, display);
                    }
                    g.DrawImage(gridDataFile.getImage(), display.getX(), display.getY(), display.getWidth(), display.getHeight());
                }

            }
        }
        /// <summary>
        /// Reads alternating label and value lines: the grid path, the scale path, then one line
        /// holding begin and end separated by a space, such as "0 100". One more line is read at
        /// the end and not used.
        /// </summary>
        public void Load(StreamReader sr)
        {
            string line = sr.ReadLine();
            locationOfGRDFile = sr.ReadLine().Trim();
            line = sr.ReadLine();
            scaleForVizualization = sr.ReadLine().Trim();
            line = sr.ReadLine();
            line = sr.ReadLine().Trim();
            string beginText;
            string endText;
            beginText = line.Substring(0, line.IndexOf(" ")).Trim();
            endText = line.Substring(line.IndexOf(" ")).Trim();
            begin = Parser.Parse(beginText);
            end =  Parser.Parse(endText);
            line = sr.ReadLine();
           
        }
    }
}
