namespace DisplayStudio2017
{
    public partial class FontEditorForma : System.Windows.Forms.Form
    {
    }

}
