using System;
using System.IO;
using RequirementClassEx;
using Stubs;
using UFIDA.U8.UAP.Common;
using UFIDA.U8.UAP.UI.Runtime.Common;
using UFIDA.U8.UAP.UI.Runtime.Model;
using Xunit;

namespace Tests
{
    // The rows come from example/data.sql: 1 and 2 are built in, 3 and 4 are user-made.
    public class ReceiptTests
    {
        const string SysDef = "不能编辑或删除系统默认分类！";
        static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Static, so the listener and its in-memory database are built once and shared by every
        /// test in the class, not rebuilt per test.
        /// </summary>
        static readonly SqlServerStandIn Server = new SqlServerStandIn(Path.Combine(Here, "AA_RequirementClass.sql"), Path.Combine(Here, "data.sql"));
        readonly IReceipt receipt = new RequirementClassExIReceipt();
        readonly BusinessProxy archive = new BusinessProxy { EntityID = "flxqda_0001_E001" };

        static VoucherProxy Voucher(string conStr)
        {
            return new VoucherProxy { LoginInfo = new LoginInfo { UFDataSqlConStr = conStr } };
        }

        static RowChangeEventArgs[] Rows(params string[] keys)
        {
            return Array.ConvertAll(keys, k => new RowChangeEventArgs { RowKey = k });
        }

        [Fact]
        public void OtherEntityPassesEveryGuardWithoutAskingTheDatabase()
        {
            BusinessProxy other = new BusinessProxy { EntityID = "other" };
            VoucherProxy noDatabase = Voucher(null);
            RowSelectEventArgs row = new RowSelectEventArgs { RowKey = "1" };
            Assert.True(receipt.RowSelecting(row, other, noDatabase));
            receipt.RowSelected(row, other, noDatabase);
            Assert.True(receipt.CellChanging(new CellChangeEventArgs { RowKey = "1", ColumnName = "crclasscode", NewValue = "0" }, other, noDatabase));
            Assert.True(receipt.RowsDeleting(Rows("1"), other, noDatabase));
        }

        [Fact]
        public void SelectRefusesBuiltInRows()
        {
            VoucherProxy vp = Voucher(Server.ConnectionString);
            RowSelectEventArgs builtIn = new RowSelectEventArgs { RowKey = "1" };
            Assert.Equal(SysDef, Assert.Throws<Exception>(() => receipt.RowSelecting(builtIn, archive, vp)).Message);
            // RowSelected returns nothing, yet it is expected to refuse a built-in row by throwing
            // the same message as RowSelecting.
            Assert.Equal(SysDef, Assert.Throws<Exception>(() => receipt.RowSelected(builtIn, archive, vp)).Message);
            RowSelectEventArgs user = new RowSelectEventArgs { RowKey = "3" };
            Assert.True(receipt.RowSelecting(user, archive, vp));
            receipt.RowSelected(user, archive, vp);
        }

        [Fact]
        public void EditRefusesBuiltInRowsAndZeroCodes()
        {
            VoucherProxy vp = Voucher(Server.ConnectionString);
            Assert.Equal(SysDef, Assert.Throws<Exception>(() => receipt.CellChanging(new CellChangeEventArgs { RowKey = "2", ColumnName = "cRCName", NewValue = "x" }, archive, vp)).Message);
            // The column name in a different case and the value " 0 " with spaces must still count
            // as a zero code, so the check is expected to ignore case and trim.
            Assert.Equal("分类编码不能为0！", Assert.Throws<Exception>(() => receipt.CellChanging(new CellChangeEventArgs { RowKey = "3", ColumnName = "CRCLASSCODE", NewValue = " 0 " }, archive, vp)).Message);
            // "05" is not zero, and on row 3 (user-made) it passes; the next line shows that "0"
            // in another column is not checked at all.
            Assert.True(receipt.CellChanging(new CellChangeEventArgs { RowKey = "3", ColumnName = "crclasscode", NewValue = "05" }, archive, vp));
            Assert.True(receipt.CellChanging(new CellChangeEventArgs { RowKey = "3", ColumnName = "cRCName", NewValue = "0" }, archive, vp));
        }

        [Fact]
        public void DeleteRefusesABatchHoldingOneBuiltInRow()
        {
            VoucherProxy vp = Voucher(Server.ConnectionString);
            // The built-in key comes last, after two allowed keys, so one built-in row anywhere
            // must refuse the whole batch.
            Assert.Equal(SysDef, Assert.Throws<Exception>(() => receipt.RowsDeleting(Rows("3", "4", "1"), archive, vp)).Message);
            Assert.True(receipt.RowsDeleting(Rows("3", "4"), archive, vp));
        }

        [Fact]
        public void NullKeyIsNotDefault()
        {
            // A null row key is expected to give false rather than throw.
            Assert.False(new RequirementClassExIReceipt().IsDefault(new LoginInfo { UFDataSqlConStr = Server.ConnectionString }, null));
        }
    }
}
