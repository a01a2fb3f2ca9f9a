using System.Globalization;

namespace visual
{
    /// <summary>
    /// Reads the numbers of the layers, grid and scale files, which are written with '.' whatever
    /// the machine's culture.
    /// </summary>
    public class Parser
    {
        public static double Parse(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
