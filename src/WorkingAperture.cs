using System.Text;
using System.IO;

namespace visual
{
    /// <summary>
    /// Holds an open stream to a sample output file. An existing file is cut to empty, so it holds
    /// this run's samples only.
    /// </summary>
    public class WorkingAperture
    {
        private FileStream fs;
        public WorkingAperture(string path)
        {
            if (!File.Exists(path))
            {
                this.fs = File.Create(path);
            }
            else
            {
                this.fs = File.Open(path, FileMode.Truncate, FileAccess.Write);
            }
        }
        public void makeSample(string sample)
        {
            
            // Each sample is written as one UTF-8 line. UTF8Encoding(true) emits a byte order mark
            // only through GetPreamble, not through GetBytes.
            byte[] bytes = new System.Text.UTF8Encoding(true).GetBytes(sample + "\n");
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
        }
    }
}
