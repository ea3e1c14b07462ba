/*
 * Query grid for one configured grid name. Bind chooses a view model type and a save method by
 * that name and stores them as the query and update delegates. Query runs the configured SQL,
 * filtered by the current sort batch, and renames the column headers. UpdateState converts the
 * given rows to view models and saves them. An optional timer repeats the query while the grid is
 * read-only.
 */
using Com.Common;
using Com.Sorting.IService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Com.Sorting.View
{
    /// <summary>
    /// 任务查询表格：按DgvConfig中的配置查询当前批次数据，可修改保存
    /// </summary>
    public class TaskQueryControl : BaseQueryControl
    {
        private readonly DataGridDescribel describel;
        private readonly DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly Timer timer = new Timer();
        /// <summary>
        /// These delegates stay null when the name matches no case below; Query then fails inside
        /// its try block and only logs.
        /// </summary>
        private Func<DataTable> query;
        private Func<DataRow[], bool> update;

        public TaskQueryControl(string dgvName)
        {
            describel = GetDataGridDescribel(dgvName);
            var service = AutofacHelper.Create<IQueryService>();
            // The case labels must match the grid names in the configuration exactly.
            switch (dgvName)
            {
                case "任务订单":
                    Bind<TaskMasVM>(service, service.UpdateTaskMas);
                    break;
                case "标签":
                    Bind<TagInfoVM>(service, service.UpdateTagInfo);
                    break;
                case "包装":
                    Bind<PackageVm>(service, service.UpdatePackageMas);
                    break;
                case "货品":
                    Bind<ProductVM>(service, service.UpdateProduct);
                    break;
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddButton(buttons, "查询", Query);
            AddButton(buttons, "修改", () => Modify(dgv));
            AddButton(buttons, "保存", () => Save(dgv));
            AddButton(buttons, "取消", () => { Cancel(dgv); Query(); });
            Controls.Add(dgv);
            Controls.Add(buttons);
            // The first query runs on Load, after all controls have been added.
            Load += (s, e) => Query();

            // 只读时按配置的间隔（秒）刷新
            if (describel.QueryInterval > 0)
            {
                // For example, a QueryInterval of 5 gives 5000 ms; zero or a negative value leaves
                // the timer off.
                timer.Interval = describel.QueryInterval * 1000;
                // Ticks are skipped while the grid is editable, so a refresh does not replace rows
                // being edited.
                timer.Tick += (s, e) => { if (dgv.ReadOnly) Query(); };
                timer.Start();
            }
        }

        /// <summary>
        /// 查询用视图模型的批次条件，保存时把修改行转换为视图模型
        /// </summary>
        private void Bind<T>(IQueryService service, Func<List<T>, bool> save) where T : class, new()
        {
            query = () =>
            {
                var vm = new T();
                // GetProperty is case-sensitive, so only a type with a property named exactly
                // batchId gets the current batch condition; other types query with an empty view
                // model.
                typeof(T).GetProperty("batchId")?.SetValue(vm, AutofacHelper.Create<ISysParamService>().GetSortBatchId());
                return service.CommonQuery(describel.Sql, vm);
            };
            // Each row is converted to T at save time, and the save method's result becomes
            // UpdateState's result.
            update = rows => save(rows.Select(ToViewModel<T>).ToList());
        }

        protected override void Query()
        {
            try
            {
                dgv.DataSource = query();
                foreach (var column in describel.DataGridColumns)
                {
                    // Headers are matched to result columns without regard to case. Configured
                    // columns missing from the result are skipped, and result columns not in the
                    // configuration keep their data name as the header.
                    var gridColumn = dgv.Columns.Cast<DataGridViewColumn>()
                        .FirstOrDefault(x => string.Equals(x.DataPropertyName, column.Name, StringComparison.OrdinalIgnoreCase));
                    if (gridColumn != null)
                    {
                        gridColumn.HeaderText = column.HeaderText;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the grid keeps its previous data, because DataSource is assigned only
                // after the query returns.
                LogHelper.Error($"{describel.Name}查询异常，原因：{ex.Message}");
            }
        }

        protected override bool UpdateState(DataRow[] rows)
        {
            return update(rows);
        }

        private static T ToViewModel<T>(DataRow row) where T : new()
        {
            var vm = new T();
            foreach (var pi in typeof(T).GetProperties())
            {
                // Only properties that have a same-named, non-DBNull column are set; the rest keep
                // their defaults. For example, a long 3 in a column for an int? property converts
                // to int 3 through its underlying type.
                if (row.Table.Columns.Contains(pi.Name) && row[pi.Name] != DBNull.Value)
                {
                    var type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                    pi.SetValue(vm, Convert.ChangeType(row[pi.Name], type));
                }
            }
            return vm;
        }

        /// <summary>
        /// Unlike MainForm's helper, this one does not catch exceptions, so an exception from the
        /// action leaves the click handler.
        /// </summary>
        private static void AddButton(Control panel, string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            panel.Controls.Add(button);
        }
    }
}
