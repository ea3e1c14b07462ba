/*
 * Entry point of the program. Start runs before the main window is built: it loads the assembly
 * named in the file parameters, registers its event handlers on the bus, and initialises the
 * system.
 */
using Com.Common;
using Com.Sorting.IService;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Com.Sorting.View
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Start();
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// 注册事件处理类，初始化系统（IoC注册与参数来自App.config和xml配置）
        /// </summary>
        public static void Start()
        {
            var fileParam = AutofacHelper.Create<ISysParamService>().GetFileParam();
            // Assembly.Load takes an assembly name, not a file path.
            EventBus.Instance.RegisterHandlers(Assembly.Load(fileParam.EventHandlerDllName));
            AutofacHelper.Create<IInitService>().InitSystem();
        }
    }
}
