/*
 * Builds a device-operation panel from XML configuration: a tree of nodes, each with a GroupBox of
 * generated controls whose buttons write PLC data or run sort-recovery actions. InitDeviceOperate
 * must run first; it loads the visible nodes, empties the control and data lists of root nodes,
 * and links each ControlDescrible back to its node. GetRootNodes then builds the TreeNodes
 * recursively and stores each node's GroupBox under its Code. Button_Click finds the node from the
 * button's Tag and dispatches to DoWritePlc or DoOther. The outcome goes through the shared msg
 * field into the group's lblMsg label, followed by the current time.
 */
using Com.Common;
using Com.ControlEx;
using Com.Sorting.IService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Com.Sorting.View
{
    /// <summary>
    /// Settings for one grid, found by Name in BaseQueryControl.GetDataGridDescribel.
    /// </summary>
    public class DataGridDescribel
    {
        [XmlFiled]
        public string Name { get; set; }
        [XmlFiled]
        public string Sql { get; set; }
        /// <summary>
        /// 刷新Dgv的时间
        /// </summary>
        [XmlFiled]
        public int QueryInterval { get; set; }
        [XmlListFiled]
        public List<MergeCell> MergeCells { get; set; }


        [XmlListFiled]
        public List<DataGridColumn> DataGridColumns { get; set; }
    }

    public class MergeCell
    {
        [XmlFiled]
        public int CellIndex { get; set; }
    }

    /// <summary>
    /// One tree node. An empty ParentCode marks a root, and Code links the node to its children,
    /// its GroupBox and the Tag of its controls.
    /// </summary>
    public class TreeNodeDescrible
    {
        [XmlFiled]
        public string ParentCode { get; set; }

        [XmlFiled]
        public string Code { get; set; }

        [XmlFiled]
        public string Text { get; set; }

        [XmlFiled]
        public int PlcIndex { get; set; }

        [XmlFiled]
        public string PlcItemName { get; set; }

        /// <summary>
        /// IsSelected is read only for nodes that have controls; if several such nodes are set, the
        /// last one built becomes the selected node.
        /// </summary>
        [XmlFiled]
        public int SelectedInt { get; set; }

        /// <summary>
        /// Nodes with NoVisibleInt above zero are dropped at load. Their children are then never
        /// reached, because the tree is only walked down from roots through ParentCode.
        /// </summary>
        [XmlFiled]
        public int NoVisibleInt { get; set; }

        [XmlListFiled]
        public List<DataDescrible> DataDescribles { get; set; }

        [XmlListFiled]
        public List<ControlDescrible> ControlDescribles { get; set; }

        public bool IsSelected
        {
            get
            {
                return SelectedInt>0;
            }
        }

        public bool NoVisible
        {
            get
            {
                return NoVisibleInt>0;
            }
        }
    }

    /// <summary>
    /// One control placed at Left, Top inside its node's GroupBox.
    /// </summary>
    public class ControlDescrible
    {
        [XmlFiled]
        public string Text { get; set; }
        [XmlFiled]
        public string Name { get; set; }
        
        [XmlFiled]
        public int Left { get; set; }

        [XmlFiled]
        public  int Top { get; set; }

        [XmlFiled]
        public int ControlTypeInt { get; set; }

        [XmlFiled]
        public int OperateTypeInt { get; set; }

        /// <summary>
        /// IsVaildInt above zero includes the control in ValidControl's empty-text check, and for a
        /// button it also asks for confirmation before acting.
        /// </summary>
        [XmlFiled]
        public int IsVaildInt { get; set; }

        [XmlFiled]
        public string VaildText { get; set; }

        [XmlFiled]
        public int NoVisibleInt { get; set; }

        [XmlListFiled]
        public List<ComboBoxItem> ComboBoxItems { get; set; }

        /// <summary>
        /// Unchecked cast. A value with no matching case in Button_Click's switch does nothing.
        /// </summary>
        public OperateType OperateType
        {
            get
            {
                return (OperateType)OperateTypeInt;
            }
        }

        /// <summary>
        /// A value with no matching case in GetTreeNode's switch means no control is created.
        /// </summary>
        public ControlType Type
        {
            get
            {
                return (ControlType)ControlTypeInt;
            }
        }

        public bool IsValid
        {
            get
            {
                return IsVaildInt > 0;
            }
        }

        public bool NoVisible
        {
            get
            {
                return NoVisibleInt > 0;
            }
        }


        /// <summary>
        /// Set by InitDeviceOperate; GetControl reads its Code for the control's Tag, so it must be
        /// set before GetRootNodes runs.
        /// </summary>
        public TreeNodeDescrible Node { get;  set; }
    }

    public class ComboBoxItem
    {
        [XmlFiled]
        public string Text { get; set; }

        [XmlFiled]
        public int Value { get; set; }

        /// <summary>
        /// The ComboBox displays this text, while DoWritePlc uses Value.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// One slot written into the PLC data array; Index selects the position in the array returned
    /// by GetPlcData.
    /// </summary>
    public class DataDescrible
    {
        [XmlFiled]
        public int Index { get; set; }

        /// <summary>
        /// 获取值方式
        /// </summary>
        [XmlFiled]
        public int GetVauleWayInt { get; set; }

        /// <summary>
        /// 与界面的哪个控件关联
        /// </summary>
        [XmlFiled]
        public string ControlName { get; set; }

        /// <summary>
        /// Kept as configured for fixed slots. For Dynamic slots it is overwritten from the linked
        /// control on every write, and since the object is shared, the last entered value stays in
        /// it.
        /// </summary>
        [XmlFiled]
        public int Value { get; set; }


        public GetValueWay GetValueWay
        {
            get
            {
                return (GetValueWay)GetVauleWayInt;
            }
        }
    }


    public class DeviceOperater
    {
        /// <summary>
        /// Loaded by InitDeviceOperate and searched by Code on every click.
        /// </summary>
        List<TreeNodeDescrible> treeNodes;
        /// <summary>
        /// Maps node Code to the GroupBox built for it. It is only reset by InitDeviceOperate, so
        /// building the tree twice without it hits Dictionary.Add with existing keys and throws.
        /// </summary>
        Dictionary<string, GroupBox> groups;
        private TreeNode selectNode;
        /// <summary>
        /// The label of the group that was last clicked, which the finally block in Button_Click
        /// writes to.
        /// </summary>
        private Label _lblMsg;
        public void InitDeviceOperate()
        {
            try
            {
                groups = new Dictionary<string, GroupBox>();
                var sysParam = AutofacHelper.Create<ISysParamService>();
                var fileParam = sysParam.GetFileParam();
                treeNodes = XmlHelper.GetXmlBusInfos<TreeNodeDescrible>(fileParam.DeviceOpreatConfigBus).Where(x => x.NoVisible == false).ToList();
                foreach (var item in treeNodes)
                {
                    // Root nodes act only as folders: clearing their lists means GetTreeNode
                    // builds no GroupBox for them.
                    if (string.IsNullOrEmpty(item.ParentCode))
                    {
                        item.ControlDescribles?.Clear();
                        item.DataDescribles?.Clear();
                    }
                    if (item.ControlDescribles != null)
                    {
                        foreach (var control in item.ControlDescribles)
                        {
                            control.Node = item;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("初始化设备操作配置错误,原因：{0}",ex.Message),"错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            
        }

        public List<TreeNode> GetRootNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (var item in treeNodes.Where(x => string.IsNullOrEmpty(x.ParentCode)))
            {
                nodes.Add(GetTreeNode(item));
            }
            return nodes;
        }

        public TreeNode GetSelectedNode()
        {
            // Null until GetRootNodes has built a node that has controls and IsSelected set.
            return selectNode;
        }

        public GroupBox GetGroupBox(string nodecode)
        {
            GroupBox box =null;
            // Returns null for folder nodes, which have no controls, and for unknown codes.
            if (groups.Keys.Contains(nodecode))
            {
                box = groups[nodecode];
            }
            return box;
        }

        TreeNode GetTreeNode(TreeNodeDescrible node)
        {
            TreeNode tn = null;
            if (node != null)
            {
                tn = new TreeNode();
                tn.Text = node.Text;
                tn.Name = node.Code;
                if (node.ControlDescribles != null && node.ControlDescribles.Any())
                {
                    GroupBox group = new GroupBox();
                    // Button_Click finds this label by the name lblMsg to show each outcome.
                    Label lblMsg = new Label();
                    lblMsg.Name = "lblMsg";
                    lblMsg.Text = string.Empty;
                    lblMsg.Location = new Point(40, 30);
                    lblMsg.AutoSize = true;
                    group.Controls.Add(lblMsg);
                    group.Text = node.Text;
                    group.Dock = DockStyle.Fill;
                    foreach (var item in node.ControlDescribles)
                    {
                        switch (item.Type)
                        {
                            case ControlType.Label:
                                var l = GetControl<Label>(item);
                                l.AutoSize = true;
                                group.Controls.Add(l);
                                break;
                            case ControlType.TextBox:
                                
                                group.Controls.Add(GetControl<TextBox>(item));
                                break;
                            case ControlType.Button:
                                var btn = GetControl<Button>(item);
                                btn.Click += Button_Click;
                                group.Controls.Add(btn);
                                break;
                            case ControlType.ComboBox:
                                var comboBox = GetControl<ComboBox>(item);
                                // The first item becomes the default selection, so ComboBoxItems
                                // needs at least one entry, or SelectedIndex = 0 throws.
                                foreach (var citem in item.ComboBoxItems)
                                {
                                    comboBox.Items.Add(citem);
                                }
                                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                                comboBox.SelectedIndex = 0;
                                group.Controls.Add(comboBox);
                                break;
                        }
                    }
                    // Dictionary.Add throws on a duplicate Code, so codes of nodes with controls
                    // must be unique.
                    groups.Add(node.Code, group);
                    if (node.IsSelected)
                    {
                        selectNode = tn;
                    }
                }
                // Children are found by scanning the whole list for each node, and the recursion
                // follows ParentCode to any depth.
                var children = treeNodes.Where(x => x.ParentCode == node.Code);
                if (children.Any())
                {
                    foreach (var item in children)
                    {
                        tn.Nodes.Add(GetTreeNode(item));
                    }
                }
            }
            return tn;
        }

        T GetControl<T>(ControlDescrible contr) where T:Control,new()
        {
            var t = new T();
            t.Text = contr.Text;
            t.Name = contr.Name;
            // The node code in Tag is how Button_Click gets back to the node and its GroupBox.
            t.Tag = contr.Node.Code;
            t.Visible = !contr.NoVisible;
            t.Location = new Point(contr.Left, contr.Top);
            return t;
        }

        /// <summary>
        /// Shared outcome text: ValidControl and the Do methods write into it, and the finally
        /// block in Button_Click shows it and then clears it.
        /// </summary>
        string msg = string.Empty;
        private void Button_Click(object sender, EventArgs e)
        {
            // Reset so that text from an earlier click is not shown again.
            msg = string.Empty;
            try
            {
                if (sender is Button)
                {
                    Button btn = sender as Button;
                    string nodeCode = btn.Tag.ToString();
                    var box = GetGroupBox(nodeCode);
                    if (box != null)
                    {
                        var node = treeNodes.First(x => x.Code == nodeCode);
                        // Matched by button name within the node; if names repeat, the first match
                        // wins.
                        ControlDescrible control = node.ControlDescribles.First(x => x.Name == btn.Name);
                        // For buttons, IsValid also decides whether a confirmation dialog is shown
                        // first.
                        if (control.IsValid)
                        {
                            if (MessageBox.Show(string.Format("请确定是否执行【{0}】操作", box.Text), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                           DialogResult.Yes)
                            {
                                return;
                            }
                        }
                        // The label is looked up before the operation, so that the finally block
                        // writes the outcome, an exception's too, into this box.
                        _lblMsg = (Label)FindControl(box.Controls, "lblMsg");
                        _lblMsg.ForeColor = Color.Red;
                        switch (control.OperateType)
                        {
                            case OperateType.WritePlc:
                                DoWritePlc(node,box);
                                break;
                            case OperateType.Other:
                                DoOther(control.Name,node,box);
                                break;
                            case OperateType.None:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
                msg =  string.Format("请操作异常,原因：{0}", ex.Message);
            }finally
            {
                if (!string.IsNullOrEmpty(msg) && _lblMsg != null)
                {
                    // Only non-empty text is shown. Paths that report through a MessageBox and
                    // leave msg empty keep the label's old text.
                    _lblMsg.Text = msg + "  时间："+ DateTime.Now.ToString();
                }
                msg = string.Empty;
            }
        }

        void DoWritePlc(TreeNodeDescrible node, GroupBox group)
        {
            try
            {
                // On failure ValidControl puts the missing field into msg, and nothing is written.
                if (ValidControl(node,group))
                {
                    var deviceService = AutofacHelper.Create<IDeviceService>();
                    // Only the positions named by DataDescribles are changed; the rest are written
                    // back as read. Example: read [5,0,7], one slot with Index 1 and Value 3,
                    // written [5,3,7].
                    var datas = deviceService.GetPlcData(node.PlcIndex, node.PlcItemName);
                    foreach (var item in node.DataDescribles)
                    {
                        if (item.GetValueWay == GetValueWay.Dynamic)
                        {
                            var ctr= FindControl(group.Controls, item.ControlName);
                            if (ctr is ComboBox)
                            {
                                // The item's Value is used, not the text shown.
                                var value = (ctr as ComboBox).SelectedItem as ComboBoxItem;
                                item.Value = value.Value;
                            }
                            else
                            {
                                // Non-numeric text throws a FormatException; it is caught below
                                // and reported as a failure before anything is written.
                                item.Value = int.Parse(ctr.Text);
                            }
                        }
                        datas[item.Index] = item.Value;
                    }
                    // The whole array is written back in one call, after every slot has been
                    // filled.
                    deviceService.OtherDeviceOperate(node.PlcIndex, node.PlcItemName, datas);
                    msg = "操作成功";
                }
            }
            catch (Exception ex)
            {
                msg = string.Format("操作失败,原因：{0}", ex.Message);
            }
        }

        void DoOther(string buttonName, TreeNodeDescrible node,GroupBox group)
        {
            // The button name selects the action; an unmatched name does nothing and leaves msg
            // empty.
            switch (buttonName)
            {
                case "btnCanFinishSort":
                    DoCanFinishSort( node, group);
                    break;
                case "btnResumeSort":
                    DoResumeSort(node, group);
                    break;
                case "btnResumeFinishSort":
                    DoResumeFinishSort( node, group);
                    break;
            }
        }

        void DoResumeSort(TreeNodeDescrible node, GroupBox group)
        {
            msg = "";
            // The group must contain a control named txtCustCode.
            var txtCustCode = FindControl(group.Controls, "txtCustCode").Text;
            if (string.IsNullOrEmpty(txtCustCode))
            {
                MessageBox.Show("请输入客户代码！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var result = AutofacHelper.Create<IResumeSortService>().ResumeSort(txtCustCode);
            if (result.IsSuccess)
            {
                var device = AutofacHelper.Create<IDeviceService>();
                // The order is: signal that sorting is complete, wait two seconds, then start
                // sorting. Thread.Sleep blocks the UI thread for that time.
                device.ResumeCompleteSort(true);
                System.Threading.Thread.Sleep(2000);
                device.ResumeStartSort();
                msg = "操作成功！";
            }
            else
            {
                // A failure is shown in a dialog, and msg stays empty, so the label does not
                // change.
                MessageBox.Show("断点恢复分拣操作异常,原因："+ result.Msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void DoResumeFinishSort(TreeNodeDescrible node, GroupBox group)
        {
            msg = "";
            // The group must contain a control named txtSerialNo.
            var txtSerialNo = FindControl(group.Controls, "txtSerialNo").Text;
            if (string.IsNullOrEmpty(txtSerialNo))
            {
                MessageBox.Show("请输入订单流水号！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var result = AutofacHelper.Create<IResumeSortService>().ResumeFinishSort(txtSerialNo);
            if (result.IsSuccess)
            {
                var device = AutofacHelper.Create<IDeviceService>();
                device.ResumeFinishSort();
                msg = "操作成功！";
            }
            else
            {
                MessageBox.Show("断点恢复分拣操作异常,原因：" + result.Msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void DoCanFinishSort(TreeNodeDescrible node, GroupBox group)
        {
            // Runs with no input and no validation.
            AutofacHelper.Create<IDeviceService>().SetCanFinishSort();
            msg = "操作成功";
        }

        /// <summary>
        /// Only controls flagged IsValid are checked. A control that is missing counts as empty,
        /// and the check stops at the first failure.
        /// </summary>
        bool ValidControl(TreeNodeDescrible node,GroupBox group)
        {
            bool isValid = true;
            var controls = node.ControlDescribles.Where(x => x.IsValid);
            if (controls.Any())
            {
                foreach (var item in controls)
                {
                    var con = FindControl(group.Controls, item.Name);
                    // Text made only of spaces is not empty, so it passes this check.
                    if (con == null || string.IsNullOrEmpty(con.Text))
                    {
                        isValid = false;
                        msg = string.Format("请输入【{0}】", item.VaildText);
                        break;
                    }
                }
            }
            return isValid;
        }

        Control FindControl(Control.ControlCollection controls, string controlname)
        {
            Control control = null;
            // Searches only the direct children of the collection, not nested controls, and
            // returns the first control whose name matches, or null.
            foreach (Control item in controls)
            {
                if (item.Name == controlname)
                {
                    control = item;
                    break;
                }
            }
            return control;
        }

        /// <summary>
        /// Joins values with "|", for example [1,2,3] gives "1|2|3"; an empty array gives an empty
        /// string.
        /// </summary>
        string IntToString(int[] data)
        {
            string nums = string.Empty;
            foreach (var item in data)
            {
                nums += item.ToString() + "|";
            }
            if (!string.IsNullOrEmpty(nums))
            {
                return nums.Substring(0,nums.Length-1);
            }
            return string.Empty;
        }
    }
}
