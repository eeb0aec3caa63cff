// Stand-in for DevExpress's XtraForm (DevExpress.XtraEditors): a plain Windows Forms form.
namespace DevExpress.XtraEditors
{
    public class XtraForm : System.Windows.Forms.Form
    {
    }
}
