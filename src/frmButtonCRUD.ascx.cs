using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace APPBASE
{
    /// <summary>
    /// New, Save and Delete buttons of a data-entry page; the buttons work in the browser.
    /// </summary>
    public class frmButtonCRUD : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
