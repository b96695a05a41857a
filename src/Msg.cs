using System.Windows.Forms;

namespace BT60Setting
{
    /// <summary>
    /// Shown after the settings are read when the adapter reports its DIP switch on.
    /// </summary>
    public partial class Msg : Form
    {
        public Msg()
        {
            InitializeComponent();
        }
    }
}
