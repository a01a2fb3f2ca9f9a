using System.Drawing;
using System.IO;

namespace visual
{
    /// <summary>
    /// One layer of the layers file: it reads its own lines and paints itself.
    /// </summary>
    public interface Task
    {
        void Paint(Graphics g, Display display, PhisArea a);
        void Load(StreamReader sr);
    }
}
