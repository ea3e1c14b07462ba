// Stand-in for the maker's Com.ControlEx library: the kinds that the device operation config
// names by number, and the column settings of the query grids.
using Com.Common;

namespace Com.ControlEx
{
    public enum OperateType
    {
        None = 0,
        WritePlc = 1,
        Other = 2
    }

    public enum ControlType
    {
        Label = 0,
        TextBox = 1,
        Button = 2,
        ComboBox = 3
    }

    public enum GetValueWay
    {
        /// <summary>
        /// The value comes from a control of the form.
        /// </summary>
        Dynamic = 1
    }

    public class DataGridColumn
    {
        /// <summary>
        /// Column of the query result.
        /// </summary>
        [XmlFiled]
        public string Name { get; set; }

        [XmlFiled]
        public string HeaderText { get; set; }
    }
}
