// The start: does the host's part, loading the plug-in through IReceipt against the SQL Server stand-in,
// and performs one action: select KEY | edit KEY COLUMN VALUE | delete KEY... | help.
using System;
using System.IO;
using System.Linq;
using System.Text;
using RequirementClassEx;
using Stubs;
using U8Login;
using UFIDA.U8.UAP.Common;
using UFIDA.U8.UAP.UI.Runtime.Common;
using UFIDA.U8.UAP.UI.Runtime.Model;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            // UTF-8 without a byte-order mark, so non-ASCII message texts print correctly and no
            // mark comes before the first line.
            Console.OutputEncoding = new UTF8Encoding(false);
            string here = AppDomain.CurrentDomain.BaseDirectory;
            SqlServerStandIn server = new SqlServerStandIn(Path.Combine(here, "AA_RequirementClass.sql"), args[0]);
            VoucherProxy vp = new VoucherProxy();
            vp.LoginInfo = new LoginInfo { UFDataSqlConStr = server.ConnectionString, AppPath = here };
            vp.VBLoginObject = new clsLogin { LanguageRegion = "zh-CN" };
            BusinessProxy bp = new BusinessProxy { EntityID = args[1] };
            IReceipt receipt = new RequirementClassExIReceipt();
            try
            {
                object answer;
                switch (args[2])
                {
                    case "select":
                        RowSelectEventArgs row = new RowSelectEventArgs { RowKey = args[3] };
                        answer = receipt.RowSelecting(row, bp, vp);
                        // Both selection hooks run in the host's order. Only RowSelecting's answer
                        // is printed, and a refusal from either one lands in the catch below.
                        receipt.RowSelected(row, bp, vp);
                        break;
                    case "edit":
                        answer = receipt.CellChanging(new CellChangeEventArgs { RowKey = args[3], ColumnName = args[4], NewValue = args[5] }, bp, vp);
                        break;
                    case "delete":
                        // Each argument after the action becomes one row, so "delete 3 4" asks
                        // about both rows in a single call.
                        answer = receipt.RowsDeleting(args.Skip(3).Select(k => new RowChangeEventArgs { RowKey = k }).ToArray(), bp, vp);
                        break;
                    default:
                        // Any action word other than the three cases falls through to the help
                        // button.
                        answer = receipt.GetButtonEventHandler(new VoucherButtonArgs { ButtonKey = "btnHelp" }, vp);
                        break;
                }
                Console.WriteLine(answer ?? "null");
            }
            catch (Exception e)
            {
                // The plug-in refuses by throwing, so its message is printed in place of an
                // answer.
                Console.WriteLine("refused: " + e.Message);
            }
        }
    }
}
