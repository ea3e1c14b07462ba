/*
 * A WinForms base control for grid views that holds the edit cycle of a grid bound to a DataTable.
 * Modify makes the grid editable, Cancel makes it read-only again, and Save gathers the modified
 * rows. Save asks for confirmation, hands the rows to the overridable UpdateState, and then either
 * accepts the changes and calls Query to reload, or rejects them. GetDataGridDescribel reads grid
 * settings from the XML source named in the system file parameters and picks one entry by name.
 */
using Com.Common;
using Com.Sorting.IService;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Com.Sorting.View
{
    /// <summary>
    /// Base for grid views. Derived classes override Query and UpdateState to reload and persist
    /// rows.
    /// </summary>
    public class BaseQueryControl : UserControl
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components = null;

        public BaseQueryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 修改标志
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        protected virtual bool UpdateState(DataRow[] rows)
        {
            // Returning false makes Save reject every edit and report failure, so a derived view
            // must override this before Save can persist anything.
            return false;
        }

        /// <summary>
        /// Save calls this only after UpdateState succeeds, to reload the grid from its source; the
        /// default does nothing.
        /// </summary>
        protected virtual void Query()
        {

        }
        /// <summary>
        /// Editing is entered only by clearing ReadOnly; Save and Cancel set it back.
        /// </summary>
        protected virtual void Modify(System.Windows.Forms.DataGridView dgv)
        {
            dgv.ReadOnly = false;
        }

        protected virtual void Save(System.Windows.Forms.DataGridView dgv)
        {
            // Save expects the grid to be bound directly to a DataTable. With zero rows nothing
            // happens, and the grid keeps whatever ReadOnly state it had.
            var oldTab = dgv.DataSource as DataTable;
            if (oldTab.Rows.Count > 0)
            {
                dgv.ReadOnly = true;//进行修改操作结束后,设置为只读模式
                try
                {
                    // Only rows in the Modified state count, so added or deleted rows never
                    // trigger an update. GetChanges returns null when no row matches.
                    if (oldTab.GetChanges(DataRowState.Modified) == null)//无修改的记录
                    {
                       
                        MessageBox.Show("没有记录被修改，不做数据库更新操作", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        dgv.ReadOnly = true;
                        return;
                    }
                    else
                    {
                        // GetChanges returns a copy, so UpdateState receives rows of that copy and
                        // not of the grid's own table; the grid's table is settled later by
                        // AcceptChanges or RejectChanges.
                        var rows = oldTab.GetChanges(DataRowState.Modified).Select();
                        int num = oldTab.GetChanges(DataRowState.Modified).Rows.Count;
                        // The default button is No, so pressing Enter cancels. Declining rejects
                        // the edits and restores the original values.
                        if (MessageBox.Show(string.Format("您正在进行修改订单标志的操作，受影响的记录有 {0} 行。您确定要进行修改吗？\r\n【是】确认修改，【否】取消", num), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            if (UpdateState(rows))
                            {
                                // Clearing the Modified state means a later Save does not resend
                                // these rows; Query then reloads fresh data.
                                oldTab.AcceptChanges();//修改操作完成后更新
                                dgv.ReadOnly = true;
                                Query();
                            }
                            else
                            {
                                // Reverts the grid's table to its original values, so a failed
                                // update leaves no pending edits.
                                oldTab.RejectChanges();//还原操作完成后更新
                                MessageBox.Show("保存修改操作失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            oldTab.RejectChanges();
                            dgv.ReadOnly = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("保存修改操作异常，原因：{0}", ex.Message), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After an exception the grid is left editable and its pending changes are
                    // kept, so the user can correct them and save again.
                    dgv.ReadOnly = false;
                }
            }
        }
        protected virtual void Cancel(System.Windows.Forms.DataGridView dgv)
        {
            dgv.ReadOnly = true;
        }

        protected virtual DataGridDescribel GetDataGridDescribel(string dgvName)
        {
            DataGridDescribel des = null;
            var sysParam = AutofacHelper.Create<ISysParamService>();
            var fileParam = sysParam.GetFileParam();
            var dgvDes = XmlHelper.GetXmlBusInfos<DataGridDescribel>(fileParam.DgvConfigBus);
            if (dgvDes.Any())
            {
                des = dgvDes.FirstOrDefault(x => x.Name == dgvName);
            }
            return des;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
