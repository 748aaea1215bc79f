/*
 * Supplies a button event handler whose three steps, before, during and after execution, each
 * return null for any voucher.
 */
using System.Windows.Forms;
using Interop.MultiLangPkg;
using UFIDA.U8.UAP.UI.Runtime.Model;
using UFIDA.U8.UAP.UI.Runtime.Common;
using U8Login;

namespace RequirementClassEx
{
    /// <summary>
    /// Its hooks ignore both the voucher and the previous result string.
    /// </summary>
    public class RequirementClassExInterface : IButtonEventHandler
    {
        #region IButtonEventHandler 成员

        public string Excute(VoucherProxy ReceiptObject, string PreExcuteResult)
        {
            return null;
        }
        #endregion

        public string Excuting(VoucherProxy ReceiptObject)
        {
            return null;
        }

        public string Excuted(VoucherProxy ReceiptObject, string PreExcuteResult)
        {
            return null;
        }
    }
}
