using System.Windows.Forms;

namespace YaskawaTest
{
	public partial class FormMain : Form
	{
	}
}
