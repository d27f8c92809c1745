using System.Windows.Forms;

namespace ID3Lib.ID3.Quicktime
{
    /// <summary>
    /// Holds in its resources the persisted state of the QuickTime player that QTReader hosts.
    /// </summary>
    internal class AxHelperForm : Form
    {
    }
}
