/*
 * Main window of the sorting program. Each button runs one device-service action through
 * AddButton, which turns any exception into an error box. A one-second UI timer asks the service
 * to refresh the SortStatusParam flags, then shows them and enables the completion button. The
 * tabs hold the device operation tree, the editable OPC UA and speech parameters, and one query
 * grid for each grid described in the DgvConfigBus file. Download lets the user pick a batch in a
 * modal list, downloads it, and then rebuilds the sort parameters and devices.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.IService;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Com.Sorting.View
{
    /// <summary>
    /// 主界面：分拣操作按钮、分拣状态、设备操作树和任务查询表格
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Resolved once from the Autofac container at construction and shared by every button
        /// handler and the timer.
        /// </summary>
        private readonly IDeviceService deviceService = AutofacHelper.Create<IDeviceService>();
        private readonly DeviceOperater operater = new DeviceOperater();
        private readonly Label lblStatus = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(8, 4, 8, 4) };
        private readonly Button btnComplete;
        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the UI thread and RefreshStatus can set
        /// control properties directly.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 1000 };

        public MainForm()
        {
            var fileParam = AutofacHelper.Create<ISysParamService>().GetFileParam();
            Text = fileParam.Title;
            Size = new Size(1200, 760);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddButton(buttons, "下载数据", Download);
            AddButton(buttons, "开始分拣", deviceService.StartSort);
            AddButton(buttons, "暂停分拣", deviceService.PauseSort);
            AddButton(buttons, "恢复分拣", deviceService.ResumeSort);
            // The button is kept so that RefreshStatus can enable or disable it on each tick.
            btnComplete = AddButton(buttons, "完成分拣", () => deviceService.CompleteSort());
            AddButton(buttons, "清除分拣", deviceService.ClearSort);
            AddButton(buttons, "盘点发送", () => deviceService.CheckChannelInfo());
            AddButton(buttons, "条屏清屏", deviceService.ClearStripedLedInfo);

            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(CreateOperatePage());
            tabs.TabPages.Add(CreateParamPage());
            // Adds one tab for each configured grid. The tab name is also the key TaskQueryControl
            // switches on to pick its view model and save method.
            foreach (var grid in XmlHelper.GetXmlBusInfos<DataGridDescribel>(fileParam.DgvConfigBus))
            {
                var page = new TabPage(grid.Name);
                page.Controls.Add(new TaskQueryControl(grid.Name) { Dock = DockStyle.Fill });
                tabs.TabPages.Add(page);
            }

            // The Fill control is added first and the Top controls after it. WinForms docks the
            // last-added control outermost, so the buttons sit at the very top, the status label
            // below them, and the tabs fill the rest.
            Controls.Add(tabs);
            Controls.Add(lblStatus);
            Controls.Add(buttons);

            // The timer starts in the constructor, but ticks are only handled once Application.Run
            // pumps messages.
            timer.Tick += (s, e) => RefreshStatus();
            timer.Start();
        }

        /// <summary>
        /// 刷新连接与分拣状态（分拣轮询只在数据库和PLC连接正常时执行），显示分拣状态设备的数据
        /// </summary>
        private void RefreshStatus()
        {
            try
            {
                // The flags are refreshed first so the text below reads the current values.
                deviceService.SetSortStatus();
                var text = $"数据库：{SortStatusParam.DbConnection}  PLC：{SortStatusParam.PlcConnection}/{SortStatusParam.PlcConnection_Package}  分拣中：{SortStatusParam.IsStartSort}  暂停：{SortStatusParam.IsPauseSort}";
                // AllDevices is null before devices are initialised. In that case, or when no
                // status device exists, the second line is skipped, and only the first
                // SortStatusDevice is shown.
                var device = SortDevice.Instance.AllDevices?.FirstOrDefault(x => x is SortStatusDevice);
                if (device != null)
                {
                    // For example, fields A and B produce a second line of "A：v1  B：v2".
                    text += Environment.NewLine + string.Join("  ", device.DbFiledInfos.Select(x => $"{x.Code}：{deviceService.GetDescribeValue(device.Code, x.Code)}"));
                }
                lblStatus.Text = text;
                btnComplete.Enabled = SortStatusParam.IsCanCompleteSort;
            }
            catch (Exception ex)
            {
                // The timer keeps running, so the next tick retries and overwrites this message.
                lblStatus.Text = "状态刷新异常：" + ex.Message;
            }
        }

        /// <summary>
        /// 选择上位系统批次下载，然后重新初始化分拣参数和设备
        /// </summary>
        private void Download()
        {
            var downService = AutofacHelper.Create<IDownDataService>();
            // A null result means the dialog was cancelled or nothing was selected, and then
            // nothing is downloaded.
            var batch = SelectBatch(downService.GetBatchData());
            if (batch == null)
            {
                return;
            }
            // The batch data is downloaded first, then the parameters are rebuilt before the
            // devices, so the devices are created from the new batch's parameters.
            downService.DownData(batch.id);
            var initService = AutofacHelper.Create<IInitService>();
            initService.InitSortParam();
            initService.InitSortDevice();
            MessageBox.Show($"批次{batch.batchCode}下载完成", "提示");
        }

        private BatchVm SelectBatch(List<BatchVm> batches)
        {
            using (var dialog = new Form { Text = "选择下载批次", Size = new Size(480, 320), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListBox { Dock = DockStyle.Fill };
                // Items are added in the same order as batches, so SelectedIndex maps straight
                // back into the list at the return below.
                list.Items.AddRange(batches.Select(x => $"{x.id}  {x.orderDate}  {x.batchCode}  件数：{x.qty}").ToArray<object>());
                var ok = new Button { Text = "下载", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(list);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                // Closing the dialog any other way, or pressing OK with no row selected, returns
                // null.
                if (dialog.ShowDialog(this) != DialogResult.OK || list.SelectedIndex < 0)
                {
                    return null;
                }
                return batches[list.SelectedIndex];
            }
        }

        private TabPage CreateOperatePage()
        {
            var page = new TabPage("设备操作");
            var panel = new Panel { Dock = DockStyle.Fill };
            var tree = new TreeView { Dock = DockStyle.Left, Width = 260, HideSelection = false };
            // Must run before GetRootNodes and GetGroupBox, which read what it builds.
            operater.InitDeviceOperate();
            tree.Nodes.AddRange(operater.GetRootNodes().ToArray());
            tree.AfterSelect += (s, e) =>
            {
                // The panel is cleared on each selection, so it shows only the selected node's
                // group box and stays empty for nodes that have none.
                panel.Controls.Clear();
                var box = operater.GetGroupBox(e.Node.Name);
                if (box != null)
                {
                    panel.Controls.Add(box);
                }
            };
            tree.ExpandAll();
            tree.SelectedNode = operater.GetSelectedNode();
            page.Controls.Add(panel);
            page.Controls.Add(tree);
            return page;
        }

        /// <summary>
        /// OPC UA与语音播报参数，保存写回xml配置
        /// </summary>
        private TabPage CreateParamPage()
        {
            var sysParamService = AutofacHelper.Create<ISysParamService>();
            var page = new TabPage("系统参数");
            // The PropertyGrids edit these view model objects in place, and the save buttons pass
            // the same objects back to the service.
            var opcUa = new PropertyGrid { Dock = DockStyle.Left, Width = 420, SelectedObject = sysParamService.GetOpcUaParam() };
            var speech = new PropertyGrid { Dock = DockStyle.Left, Width = 420, SelectedObject = sysParamService.GetSpeechParam() };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddButton(buttons, "保存OPC UA参数", () => sysParamService.UpdateOpcUaParam((OpcUaInfoVM)opcUa.SelectedObject));
            AddButton(buttons, "保存语音参数", () => sysParamService.UpdateSpeechParam((SpeechParamVM)speech.SelectedObject));
            // Of the two Left grids, the OPC UA grid is added later, so it docks leftmost with the
            // speech grid to its right, and the buttons sit above both.
            page.Controls.Add(speech);
            page.Controls.Add(opcUa);
            page.Controls.Add(buttons);
            return page;
        }

        /// <summary>
        /// Wraps the action so that any exception becomes an error box titled with the button text,
        /// and returns the button so callers can keep it.
        /// </summary>
        private Button AddButton(Control panel, string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"{text}异常，原因：{ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            panel.Controls.Add(button);
            return button;
        }
    }
}
