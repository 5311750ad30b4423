/*
 * Label-only wait dialog without control box, icon or taskbar entry.
 */
using System.Windows.Forms;

namespace OutlookAddInCalsafen.Forms
{
    public partial class WaitForm : Form
    {
        public WaitForm()
        {
            InitializeComponent();
        }
    }
}
