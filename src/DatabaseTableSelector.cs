using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObteDex
{
    // SKELETON: filled by issue 6.
    public class DatabaseTableSelector : Form
    {
        public DatabaseTableSelector(DatabaseWorker pWorker) { }
    }
}
