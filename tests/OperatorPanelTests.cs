/*
 * Drives the operator screens through their real controls and services against a freshly reset
 * line. The device operation tree is built, its group buttons are clicked through the protected
 * Button.OnClick, and the recorded PLC writes and label texts are checked. The resume service and
 * the system parameter service are called directly, and results are read back from the database.
 * Query grids are reached through a nested subclass that exposes the protected query and save
 * members of TaskQueryControl.
 */
using Com.Common;
using Com.Sorting.IService;
using Com.Sorting.Param;
using Com.Sorting.View;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Com.Sorting.Tests
{
    /// <summary>
    /// The operator's panels: device operation tree, resume sorting, query grids, system parameters.
    /// </summary>
    public class OperatorPanelTests
    {
        public OperatorPanelTests()
        {
            // xUnit builds a new instance for every fact, so the reset runs before each test and
            // every test starts with the sample batch and an empty PLC write log.
            Line.Reset();
        }

        [Fact]
        public void OperationTreeButtonsDoTheirJobs()
        {
            var operater = new DeviceOperater();
            operater.InitDeviceOperate();
            // InitDeviceOperate must run before the tree is read. The tree has one root whose
            // children appear in the listed order, and the first child is selected by default.
            var root = operater.GetRootNodes().Single();
            Assert.Equal(new[] { "LineStart", "LineSpeed", "CanFinishSort", "ResumeSort", "ResumeFinishSort" }, root.Nodes.Cast<TreeNode>().Select(x => x.Name));
            Assert.Equal("LineStart", operater.GetSelectedNode().Name);

            Click(operater.GetGroupBox("LineStart"), "btnLineStart");
            // Starting the line is expected to write exactly one four-value record to LineControl,
            // with only the first slot set.
            Assert.Equal(new[] { 1, 0, 0, 0 }, Line.Log.PlcWrites("LineControl").Single());

            var speed = operater.GetGroupBox("LineSpeed");
            // Clicking before the fields are filled fails validation: the label shows the prompt
            // and no second LineControl write is logged.
            Click(speed, "btnLineSpeed");
            Assert.StartsWith("请输入【限流件数】", speed.Controls["lblMsg"].Text);
            Assert.Single(Line.Log.PlcWrites("LineControl"));
            ((ComboBox)speed.Controls["cmbSpeed"]).SelectedIndex = 1;
            speed.Controls["txtLimit"].Text = "12";
            Click(speed, "btnLineSpeed");
            // With speed index 1 and limit 12 the expected record is {0,0,2,12}: the chosen speed
            // shows up as 2 in the third slot and the limit goes in the fourth.
            Assert.Equal(new[] { 0, 0, 2, 12 }, Line.Log.PlcWrites("LineControl").Last());
            Assert.StartsWith("操作成功", speed.Controls["lblMsg"].Text);

            Click(operater.GetGroupBox("CanFinishSort"), "btnCanFinishSort");
            Assert.True(SortStatusParam.IsCanCompleteSort);

            // a node of the package PLC reads and writes that PLC
            var nodes = (List<TreeNodeDescrible>)typeof(DeviceOperater).GetField("treeNodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(operater);
            // The node descriptions come from the private treeNodes field by reflection, so the
            // start node can be repointed to PLC index 2 and the PackageWriteInfo item without
            // rebuilding the tree.
            var start = nodes.Single(x => x.Code == "LineStart");
            start.PlcIndex = 2;
            start.PlcItemName = "PackageWriteInfo";
            Click(operater.GetGroupBox("LineStart"), "btnLineStart");
            // Only the first three values are compared, so the rest of the PackageWriteInfo record
            // is not checked.
            Assert.Equal(new[] { 1, 0, 0 }, Line.Log.PlcWrites("PackageWriteInfo").Single().Take(3));

            // an operation that throws reports it in its own group, without a confirmation here
            var resume = operater.GetGroupBox("ResumeSort");
            // Setting IsVaildInt to 0 and removing the txtCustCode field are what send this click
            // down its failure path.
            nodes.Single(x => x.Code == "ResumeSort").ControlDescribles.Single(x => x.Name == "btnResumeSort").IsVaildInt = 0;
            resume.Controls.RemoveByKey("txtCustCode");
            Click(resume, "btnResumeSort");
            Assert.StartsWith("请操作异常", resume.Controls["lblMsg"].Text);
        }

        [Fact]
        public void ResumeSortingByCustomerAndResumeFinishBySerialNo()
        {
            // Marking every order as 3 and every package as 2 gives resume a fully processed batch
            // to roll back.
            Line.Execute("UPDATE sort_ordermas SET state = 3");
            Line.Execute("UPDATE sort_packagemas SET state = 2");
            var service = AutofacHelper.Create<IResumeSortService>();

            var unknown = service.ResumeSort("K999");
            Assert.False(unknown.IsSuccess);
            Assert.Equal("输入的客户代码有误，当前批次未找到该客户信息。", unknown.Msg);
            Assert.True(service.ResumeSort("K003").IsSuccess);
            // Resuming at K003 leaves the first four order rows (by serial number, then sub-line)
            // at 2 and resets the last two to 0, while the packages become 1,1,1,0.
            Assert.Equal("2,2,2,2,0,0", Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY serialno, sublinecode) FROM sort_ordermas"));
            Assert.Equal("1,1,1,0", Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY packageno, station) FROM sort_packagemas"));

            Assert.False(service.ResumeFinishSort("99").IsSuccess);
            // The serial number is passed as a string: "99" matches nothing and fails, while "3"
            // brings every order to 2 and every package to 1.
            Assert.True(service.ResumeFinishSort("3").IsSuccess);
            Assert.Equal("2,2,2,2,2,2", Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY serialno, sublinecode) FROM sort_ordermas"));
            Assert.Equal("1,1,1,1", Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY packageno, station) FROM sort_packagemas"));
        }

        [Fact]
        public void SavingModifiedGridRowsUpdatesTheDatabase()
        {
            // The arguments are the grid caption, the row count the query must return for the
            // sample batch, the column edited in the first row, the new value, and a query that
            // reads that value back.
            Save("任务订单", 6, "state", 1, "SELECT state FROM sort_ordermas WHERE id = 'M01'");
            Save("标签", 14, "state", 2, "SELECT state FROM sort_tag WHERE id = 'T001'");
            Save("包装", 4, "state", 1, "SELECT state FROM sort_packagemas WHERE id = 'PM1'");
            // The grid column is productWidth but the check reads productwidth, because PostgreSQL
            // folds unquoted identifiers to lower case.
            Save("货品", 6, "productWidth", 75, "SELECT productwidth FROM sort_product WHERE productcode = 'SP01'");
        }

        [Fact]
        public void OpcUaAndSpeechParametersAreWrittenAndReadBack()
        {
            var service = AutofacHelper.Create<ISysParamService>();
            var opcUa = service.GetOpcUaParam();
            var speech = service.GetSpeechParam();
            var uri = opcUa.OpcUaUri;
            // The finally block restores the original OPC UA address and sets the voice rate to 0,
            // so the saved parameters do not carry over into later tests.
            try
            {
                opcUa.OpcUaUri = "opc.tcp://127.0.0.1:4850";
                speech.VoiceRate = 3;
                Assert.True(service.UpdateOpcUaParam(opcUa));
                Assert.True(service.UpdateSpeechParam(speech));
                Assert.Equal("opc.tcp://127.0.0.1:4850", service.GetOpcUaParam().OpcUaUri);
                Assert.Equal(3, service.GetSpeechParam().VoiceRate);
            }
            finally
            {
                opcUa.OpcUaUri = uri;
                speech.VoiceRate = 0;
                service.UpdateOpcUaParam(opcUa);
                service.UpdateSpeechParam(speech);
            }
        }

        private static void Click(GroupBox box, string name)
        {
            // PerformClick does nothing when a button cannot be selected, as with controls never
            // shown on a form. OnClick is therefore invoked through reflection so that the
            // handlers the panel attached still run.
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.Controls[name], new object[] { EventArgs.Empty });
        }

        private static void Save(string gridName, int rows, string column, object value, string check)
        {
            var grid = new Grid(gridName);
            var table = grid.Rows();
            Assert.Equal(rows, table.Rows.Count);
            // Only the first row is edited, so GetChanges with Modified passes exactly that row to
            // the save.
            table.Rows[0][column] = value;
            Assert.True(grid.SaveRows(table.GetChanges(DataRowState.Modified).Select()));
            // Both values are compared as boxed objects, so the type of value must match what
            // Scalar returns for that column.
            Assert.Equal(value, Line.Scalar(check));
        }

        /// <summary>
        /// Grid subclasses TaskQueryControl only to reach its protected Query and UpdateState. The
        /// caption passed to the base selects which grid is shown.
        /// </summary>
        private class Grid : TaskQueryControl
        {
            public Grid(string name) : base(name)
            {
            }

            public DataTable Rows()
            {
                Query();
                // Query is expected to bind its result as a DataTable to the control's one
                // DataGridView. Single throws if there is none, or more than one.
                return (DataTable)Controls.OfType<DataGridView>().Single().DataSource;
            }

            public bool SaveRows(DataRow[] rows)
            {
                return UpdateState(rows);
            }
        }
    }
}
