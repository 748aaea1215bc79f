// Stand-in for the ERP client's login object, handed to the plug-in as VoucherProxy.VBLoginObject.
namespace U8Login
{
    public interface _clsLogin
    {
        string LanguageRegion { get; }
    }

    public class clsLogin : _clsLogin
    {
        public string LanguageRegion { get; set; }
    }
}
