/*
 * Maps numbers to colours through a list of level values, one colour each, read from a scale file,
 * and draws that list as a legend. The constructor reads the file twice: first it counts non-blank
 * lines to size colors and values, then it parses them. ".lvl" files carry an explicit value on
 * each line, while other files give only colours and get evenly spaced values. getColor picks the
 * colour of the interval a number falls in. Failures go to errors.txt and can leave colors null,
 * which Contour.Paint checks.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
namespace visual
{
    public class Palette
    {
        /// <summary>
        /// Parallel to values: colors[i] applies from values[i] up to values[i+1], and is read by
        /// getColor and OnPaint.
        /// </summary>
        public Color[] colors;
        public double[] values;

        /// <summary>
        /// Number of levels; set by the constructor and used as the length of both arrays.
        /// </summary>
        private int quantity = 0;

        /// <summary>
        /// A number below the first level gets the first colour, and one at or above the last level
        /// gets the last colour. Otherwise the scan returns colors[i] for values[i] &lt;= f &lt;
        /// values[i+1]: with values 0, 25, 50, 75, f 30 gives colors[1] and f 80 gives colors[3].
        /// The search relies on values ascending.
        /// </summary>
        public Color getColor(double f)
        {
            bool returned = false;
            int i = 0;
            if(f<values[0])
            {
                return colors[0];
            }
            else if (f >= values[quantity - 1])
            {
                return colors[quantity - 1];
            }
            else
            {
                    while (!returned && i != quantity)
                    {
                        if (f >= values[i] && f < values[i + 1])
                        {
                            returned = true;
                            return colors[i];
                        }

                        i++;
                    }
                return colors[0];
            }
        }
        /// <summary>
        /// The extension selects the format. begin and end are used only for non-.lvl files, and
        /// only when be_exist is true.
        /// </summary>
        public Palette(string path,double begin,double end, bool be_exist)
        {
            try
            {
                using (StreamReader f = File.OpenText(path))
                {
                    string extension;
                    extension = Path.GetExtension(path);
                    if (extension == ".lvl")
                    {
                        string line = "";

                        while ((line = f.ReadLine()) != null)
                        {
                            if (line.Trim() != "") quantity++;
                        }
                        // Blank lines and the two header lines are not counted as levels, so a file
                        // of 12 non-blank lines gives 10 entries.
                        quantity = quantity - 2;
                        colors = new Color[quantity];
                        values = new double[quantity];
                        f.Close();
                        // A second reader goes through the file again now that the arrays are
                        // sized; its two header lines are skipped.
                        StreamReader sr = File.OpenText(path);
                        line = sr.ReadLine();
                        line = sr.ReadLine();
                        int i = 0;
                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line == "") continue;
                            // Double quotes are removed before splitting, and fields must be
                            // separated by spaces.
                            line = line.Replace("\"", "");
                            string number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();
                            // The first field is the level value; the next five fields are read
                            // past and not used.
                            values[i] = Parser.Parse(number);

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();
                            //1
                            number = number.Substring(1, number.Length - 1);
                            // The sixth field gives red once its first character is dropped, and
                            // the seventh and eighth give green and blue the same way. Each read
                            // looks for a following space, so the line needs a further field after
                            // the eighth.
                            int red = int.Parse(number);


                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            //2
                            number = number.Substring(1, number.Length - 1);
                            int green = int.Parse(number);

                            number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();

                            //3
                            number = number.Substring(1, number.Length - 1);
                            int blue = int.Parse(number);

                            colors[i] = Color.FromArgb(red, green, blue);
                            i++;
                        }
                        sr.Close();
                    }
                    else
                    {

                        string line = "";
                        while ((line = f.ReadLine()) != null)
                        {
                            if (line.Trim() != "") quantity++;
                        }
                        // Only the first line is a header, so every later non-blank line is one colour.
                        quantity--;
                        colors = new Color[quantity];
                        values = new double[quantity];
                        f.Close();
                        StreamReader sr = File.OpenText(path);
                        line = sr.ReadLine();
                        // b and e bound the evenly spaced levels; they come from the header line
                        // when be_exist is false, and from the arguments otherwise.
                        double b = 0, e = 0;
                        if (be_exist == false)
                        {
                            string number = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" ")).Trim();
                            string number2 = line;
                            // The header numbers use '.', which is swapped for the current
                            // culture's decimal separator so that double.Parse accepts them.
                            string separator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                            number = number.Replace(".", separator);
                            number2 = number2.Replace(".", separator);
                            b = double.Parse(number);
                            e = double.Parse(number2);
                        }
                        else
                        {
                            b = begin;
                            e = end;
                        }
                        int i = 0;

                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line == "") continue;
                            // Levels start at b and step by (e - b)/quantity, so e itself is never
                            // reached: b 0, e 100 and four colours give 0, 25, 50, 75.
                            values[i] = b + i * ((e - b) / quantity);

                            // Each colour line is "red green blue" as integers separated by
                            // spaces.
                            string number2 = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();
                            int red = int.Parse(number2);


                            number2 = line.Substring(0, line.IndexOf(" "));
                            line = line.Substring(line.IndexOf(" "));
                            line = line.Trim();
                            int green = int.Parse(number2);

                            number2 = line;
                            int blue = int.Parse(number2);

                            colors[i] = Color.FromArgb(red, green, blue);
                            i++;
                        }
                        sr.Close();
                    }
                }
            }
            
            catch (Exception e)
            {
                // Errors are appended to errors.txt in the working directory. The palette then
                // keeps whatever arrays were built before the failure, possibly none.
                string path_of_error = Environment.CurrentDirectory + "\\errors.txt";
                if (!File.Exists(path_of_error))
                {
                    FileStream fs = File.Create(path_of_error);
                    fs.Close();
                }
                FileStream f0 = File.Open(path_of_error, FileMode.Append);
                byte[] error = new System.Text.UTF8Encoding(true).GetBytes(e.ToString()+"Exception during reading palette");
                f0.Write(error, 0, error.Length);
                f0.Close();
            }
        }
        /// <summary>
        /// Draws one 20x12 swatch per level going down from (x, y), with its value written to the
        /// right.
        /// </summary>
        public void OnPaint(System.Drawing.Graphics g, int x, int y)
        {
            int length;
            for (int i = 0; i < quantity; i++)
            {
                g.FillRectangle(new SolidBrush(colors[i]), x, y + 12 * i, 20, 12);
                // Labels are cut to five characters, so 0.333333 shows as 0.333.
                length = values[i].ToString().Length;
                if (length > 5)
                {
                    length = 5;
                }
                // The label text is drawn in the first palette colour.
                g.DrawString(values[i].ToString().Substring(0, length), new Font("Helvetica", 8f,System.Drawing.FontStyle.Italic), new SolidBrush(colors[0]), x + 22, y + i * 12);
            }
            
        }
    }
}
