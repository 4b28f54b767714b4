using System.Drawing;

namespace ObteDex.Properties
{
    /// <summary>
    /// The program's pictures. Its art is not part of these sources: each is a blank placeholder,
    /// a fresh Bitmap on every read, so callers may dispose it.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap placeholder
        {
            get { return Blank(64, 64); }
        }

        internal static Bitmap database
        {
            get { return Blank(16, 16); }
        }

        private static Bitmap Blank(int pWidth, int pHeight)
        {
            Bitmap b = new Bitmap(pWidth, pHeight);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.WhiteSmoke);
                g.DrawRectangle(Pens.Gray, 0, 0, pWidth - 1, pHeight - 1);
            }
            return b;
        }
    }
}
