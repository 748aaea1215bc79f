/*
 * Guards the requirement class archive voucher against changes to rows that the database marks as
 * system defaults, and opens a help topic for its help button. For the entity flxqda_0001_E001,
 * the selecting, cell changing and deleting hooks pass the row key to IsDefault and throw an
 * exception when it finds a match. IsDefault counts AA_RequirementClass rows that have bSystem=1
 * and the given id. Most of these hooks look up their message through a fresh resource service,
 * passing the static MsgStr key by reference, so MsgStr is overwritten on each call. The help
 * button path goes from the two-argument GetButtonEventHandler to the static Help method.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using UFIDA.U8.UAP.UI.Runtime.Model;
using UFIDA.U8.UAP.UI.Runtime.Common;
using U8Login;
using UFIDA.U8.UAP.Common;
using System.Data.SqlClient;
using System.IO;
using Interop.MultiLangPkg;

namespace RequirementClassEx
{
    public class RequirementClassExIReceipt : IReceipt
    {
        #region IReceipt 成员

        // 多语言资源服务对象
        ResourceServiceFactoryClass rsf;
        // 信息字符串保存对象
        static string MsgStr;

        public System.Windows.Forms.Control CreateControl(BusinessProxy businessObject, VoucherProxy voucherObject, string ID)
        {
            return null;
        }

        public void ReceiptLoading(U8Login.clsLogin login, string Cardnumber, System.Data.DataSet ds, UFIDA.U8.UAP.UI.Runtime.Common.VoucherStateEnum state, UFIDA.U8.UAP.UI.Runtime.Common.ReceiptLoadingParas loadingParas)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReceiptLoaded(VoucherProxy vp)
        {
        }

        public bool ClickToolBarButton(UFIDA.U8.UAP.UI.Runtime.Common.ToolBarActionEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Applies the same system-default check as RowSelecting, but the exception carries fixed
        /// Chinese text rather than a text looked up through the resource service.
        /// </summary>
        public void RowSelected(UFIDA.U8.UAP.UI.Runtime.Common.RowSelectEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            if (businessObject.EntityID == "flxqda_0001_E001")
            {
                // IsDefault opens a new database connection and runs one query on every call.
                if (IsDefault(voucherObject.LoginInfo, para.RowKey))
                {
                    throw new Exception("不能编辑或删除系统默认分类！");
                }
            }
        }

        /// <summary>
        /// Rejects an edit by throwing instead of returning false. Any column of a system-default
        /// row is refused first. After that, a crclasscode value of "0" is refused: the column name
        /// is compared after ToLower and the value after Trim, so " 0 " is rejected while "00"
        /// passes.
        /// </summary>
        [IsImplementAttribute(true)]
        public bool CellChanging(UFIDA.U8.UAP.UI.Runtime.Common.CellChangeEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            // 实例化多语言对象
            rsf = new ResourceServiceFactoryClass();
            // The resource service is created before the entity check, so it is built even for
            // other entities.
            _IResourceHelper u8RS = rsf.GetResourceService();
            //进行多语言信息字符换的初始化
            if (businessObject.EntityID == "flxqda_0001_E001")//表体当前实体ID
            {
                if (IsDefault(voucherObject.LoginInfo, para.RowKey))
                {
                    // The key is assigned just before GetString because GetString takes MsgStr by
                    // reference.
                    MsgStr = "U8.AA.ARCHIVE.RequirementClass.MsgboxNotEditSysDef";
                    throw new Exception(u8RS.GetString(ref MsgStr));
                }
                if (para.ColumnName.ToLower() == "crclasscode" && para.NewValue.Trim() == "0")
                {
                    MsgStr = "U8.AA.ARCHIVE.RequirementClass.MsgboxNotClassCodeZero";
                    throw new Exception(u8RS.GetString(ref MsgStr));
                }
            }
            // Any other edit is allowed to go ahead.
            return true;
        }

        public void CellChanged(UFIDA.U8.UAP.UI.Runtime.Common.CellChangeEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void StateChanged(UFIDA.U8.UAP.UI.Runtime.Common.VoucherStateChangeEventArgs para, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool StateChanging(UFIDA.U8.UAP.UI.Runtime.Common.VoucherStateChangeEventArgs para, VoucherProxy voucherObject)
        {
            return true;
        }

        /// <summary>
        /// This single-argument overload returns no handler for any button.
        /// </summary>
        [IsImplementAttribute(true)]
        public IButtonEventHandler GetButtonEventHandler(VoucherButtonArgs ButtonArgs)
        {
            return null;
        }

        /// <summary>
        /// Only the btnHelp key does anything: it opens help topic 90100281 in the login's language
        /// region. Any exception, such as a failed cast or a missing parent folder, is swallowed.
        /// Null is returned on every path.
        /// </summary>
        public IButtonEventHandler GetButtonEventHandler(VoucherButtonArgs ButtonArgs, VoucherProxy vp)
        {
            try
            {

                switch (ButtonArgs.ButtonKey)
                {
                    case "btnHelp":
                        // LanguageRegion is read by casting VBLoginObject to _clsLogin. If the
                        // cast fails, the catch below handles it.
                        Help(null, vp.LoginInfo.AppPath, "90100281", ((_clsLogin)vp.VBLoginObject).LanguageRegion);
                        break;
                }
            }
            catch (Exception) { return null; }
            return null;
        }

        public void InitReceipt(VoucherProxy ReceiptObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ReferClosed(UFIDA.U8.UAP.UI.Runtime.Common.ReferCloseEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool ReferOpening(UFIDA.U8.UAP.UI.Runtime.Common.ReferOpenEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            return true;
        }

        public void RowAdded(UFIDA.U8.UAP.UI.Runtime.Common.RowChangeEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
        }

        public bool RowAdding(UFIDA.U8.UAP.UI.Runtime.Common.RowChangeEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            return true;
        }

        /// <summary>
        /// The message key is set before the entity check, so it is set on every call. Selection is
        /// refused only when the row is a system default.
        /// </summary>
        public bool RowSelecting(UFIDA.U8.UAP.UI.Runtime.Common.RowSelectEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            // 实例化多语言对象
            rsf = new ResourceServiceFactoryClass();
            _IResourceHelper u8RS = rsf.GetResourceService();
            //进行多语言信息字符换的初始化
            MsgStr = "U8.AA.ARCHIVE.RequirementClass.MsgboxNotEditSysDef";
            if (businessObject.EntityID == "flxqda_0001_E001")
            {
                if (IsDefault(voucherObject.LoginInfo, para.RowKey))
                {
                    throw new Exception(u8RS.GetString(ref MsgStr));
                }
            }
            return true;
        }

        public void RowsDeleted(UFIDA.U8.UAP.UI.Runtime.Common.RowChangeEventArgs[] para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Checks each row being deleted, one query per row. The first system-default row found
        /// throws, so the rows after it are never checked.
        /// </summary>
        [IsImplementAttribute(true)]
        public bool RowsDeleting(UFIDA.U8.UAP.UI.Runtime.Common.RowChangeEventArgs[] para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            // 实例化多语言对象
            rsf = new ResourceServiceFactoryClass();
            _IResourceHelper u8RS = rsf.GetResourceService();
            //进行多语言信息字符换的初始化
            MsgStr = "U8.AA.ARCHIVE.RequirementClass.MsgboxNotEditSysDef";
            if (businessObject.EntityID == "flxqda_0001_E001")
            {
                for (int i = 0; i < para.Length; i++)
                {
                    if (IsDefault(voucherObject.LoginInfo, para[i].RowKey))
                    {
                        throw new Exception(u8RS.GetString(ref MsgStr));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only builds the resource service; no data is inspected here.
        /// </summary>
        [IsImplementAttribute(true)]
        public void DataChecked(BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            // 实例化多语言对象
            rsf = new ResourceServiceFactoryClass();
            _IResourceHelper u8RS = rsf.GetResourceService();
        }

        /// <summary>
        /// Always lets the data check pass.
        /// </summary>
        [IsImplementAttribute(true)]
        public bool DataChecking(BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            // 实例化多语言对象
            rsf = new ResourceServiceFactoryClass();
            _IResourceHelper u8RS = rsf.GetResourceService();
            return true;
        }

        public void EditWindowFilled(UFIDA.U8.UAP.UI.Runtime.Common.IEditWindow view, DataTable fillDataTable, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void EditWindowFilling(UFIDA.U8.UAP.UI.Runtime.Common.IEditWindow view, DataTable fillDataTable, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns true when at least one AA_RequirementClass row with this id has bSystem=1. The
        /// query uses the UFData connection string from the login. A null key is sent as DBNull,
        /// which the id equality does not match under standard SQL null semantics, so the result is
        /// false.
        /// </summary>
        public bool IsDefault(LoginInfo li, string key)
        {
            string sql = "select count(1) from AA_RequirementClass where bSystem=1 and id=@id";
            using (SqlConnection sqlcon = new SqlConnection(li.UFDataSqlConStr))
            {
                sqlcon.Open();
                using (SqlCommand sqlcom = new SqlCommand(sql, sqlcon))
                {
                    // The id is bound as a parameter, so the key is not placed into the SQL text.
                    sqlcom.Parameters.AddWithValue("@id", (object)key ?? DBNull.Value);
                    // count(1) always yields one row, so the scalar is parsed back from its string
                    // form into an int.
                    int i = int.Parse(sqlcom.ExecuteScalar().ToString());
                    // A count of 1 returns true and 0 returns false.
                    if (i > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the help file path from the parent of AppPath. For example, AppPath "C:\U8\UAP"
        /// and langid "xx" give "C:\U8\Help\PB_Bas_xx.chm", which is then opened at topic id.
        /// </summary>
        public static void Help(Control cl, string AppPath, String id, string langid)
        {
            DirectoryInfo di = new DirectoryInfo(AppPath);
            // If AppPath has no parent folder, di.Parent is null and this line throws.
            string filename = di.Parent.FullName + "\\Help\\";
            System.Windows.Forms.Help.ShowHelp(null, filename + "PB_Bas_" + langid + ".chm", HelpNavigator.TopicId, id);
        }

        public void CellDoubleClick(UFIDA.U8.UAP.UI.Runtime.Common.CellDoubleClickEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void CellSelected(UFIDA.U8.UAP.UI.Runtime.Common.CellSelectEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void HeaderDoubleClick(UFIDA.U8.UAP.UI.Runtime.Common.HeaderDoubleClickEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RowDoubleClick(UFIDA.U8.UAP.UI.Runtime.Common.RowDoubleClickEventArgs para, BusinessProxy businessObject, VoucherProxy voucherObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
