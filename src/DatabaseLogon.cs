using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObteDex
{
    // SKELETON: filled by issue 6.
    public class DatabaseLogon : Form
    {
        public DatabaseLogon(DatabaseWorker pWorker) { }
    }
}
