/*
 * Web Forms page class with a frmButtonCRUD field and an empty Page_Load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace APPBASE
{
    public class frmHCISNewContactCLNT : System.Web.UI.Page
    {
        protected frmButtonCRUD MyUserControlID;

        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}
