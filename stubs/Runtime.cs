// Stand-in for the ERP client's runtime types that the plug-in uses: plain types with only the members
// that the plug-in, the example and the tests use. The host program itself is not rebuilt.
using System;

namespace UFIDA.U8.UAP.UI.Runtime.Model
{
    public interface IReceipt
    {
        bool RowSelecting(UFIDA.U8.UAP.UI.Runtime.Common.RowSelectEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject);
        void RowSelected(UFIDA.U8.UAP.UI.Runtime.Common.RowSelectEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject);
        bool CellChanging(UFIDA.U8.UAP.UI.Runtime.Common.CellChangeEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject);
        bool RowsDeleting(UFIDA.U8.UAP.UI.Runtime.Common.RowChangeEventArgs[] para, BusinessProxy businessObject, VoucherProxy voucherObject);
        IButtonEventHandler GetButtonEventHandler(VoucherButtonArgs ButtonArgs, VoucherProxy vp);
    }

    public interface IButtonEventHandler
    {
    }

    public class BusinessProxy
    {
        public string EntityID { get; set; }
    }

    public class VoucherProxy
    {
        public UFIDA.U8.UAP.Common.LoginInfo LoginInfo { get; set; }
        public object VBLoginObject { get; set; }
    }

    public class VoucherButtonArgs
    {
        public string ButtonKey { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class IsImplementAttribute : Attribute
    {
        public IsImplementAttribute(bool isImplement)
        {
        }
    }
}

namespace UFIDA.U8.UAP.Common
{
    public class LoginInfo
    {
        public string UFDataSqlConStr { get; set; }
        public string AppPath { get; set; }
    }
}

namespace UFIDA.U8.UAP.UI.Runtime.Common
{
    public enum VoucherStateEnum { }
    public class ReceiptLoadingParas { }
    public interface IEditWindow { }
    public class ToolBarActionEventArgs { }
    public class VoucherStateChangeEventArgs { }
    public class ReferCloseEventArgs { }
    public class ReferOpenEventArgs { }
    public class CellDoubleClickEventArgs { }
    public class CellSelectEventArgs { }
    public class HeaderDoubleClickEventArgs { }
    public class RowDoubleClickEventArgs { }

    public class RowSelectEventArgs
    {
        public string RowKey { get; set; }
    }

    public class RowChangeEventArgs
    {
        public string RowKey { get; set; }
    }

    public class CellChangeEventArgs
    {
        public string RowKey { get; set; }
        public string ColumnName { get; set; }
        public string NewValue { get; set; }
    }
}
