/*
 * Holds the test tool's simulated PLC item table as a singleton that is created on first use. The
 * constructor loads the item definitions from an XML file and gives each item a zeroed Data array
 * of its configured Length. SetItemAnalysis reacts to writes of certain task or package numbers by
 * copying the first written value into feedback items' Data. This mimics the PLC acknowledgements
 * that later reads see. Writes to other names, or with a different element type, change nothing.
 */
using Com.Common;
using Com.Toolkit.SiemensS7;
using System;
using System.Collections.Generic;

namespace Com.Sorting.TestTool
{
    /// <summary>
    /// Opc配置信息管理类
    /// </summary>
    public class TestOpcManager
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        private static TestOpcManager _instance;

        /// <summary>
        /// PLC配置信息
        /// </summary>
        public List<PlcItemParam> OpcItems;

        /// <summary>
        /// 静态函数，创建单例模式
        /// </summary>
        public static TestOpcManager Instance
        {
            get
            {
                // The XML config is read on this first access rather than at program start.
                if (_instance == null)
                {
                    _instance = new TestOpcManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 初始化Opc配置信息,将所有的值初始化为0
        /// </summary>
        internal TestOpcManager()
        {
            string opcUaConfig = "xml/toolconfig/OpcUaConfig.xml";
            this.OpcItems = XmlHelper.GetXmlInfos<PlcItemParam>(opcUaConfig);
            foreach (var item in OpcItems)
            {
                // Replaces any Data the loader set, so every item starts as Length zeros.
                item.Data = new int[item.Length];
            }
        }

        /// <summary>
        /// 设置数据项解析
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="data"></param>
        public void SetItemAnalysis<T>(string itemName,T[] data)
        {          
            switch (itemName)
            {
                case "AbnormalWriteTaskNo":
                    // The type is checked by T's full name, so a write with another element type
                    // is ignored. Only the first element of the array is used.
                    if (typeof(T).FullName == "System.Int32")
                    {
                        int[] intArray = data as int[];
                        this.DoAbnormalDownBill(itemName, intArray[0]);
                    }
                    break;
                case "SpAbnormalWriteTaskNo":
                    if (typeof(T).FullName == "System.Int32")
                    {
                        int[] intArray = data as int[];
                        this.DoSpAbnormalDownBill(itemName, intArray[0]);
                    }
                    break;
                case "PackageWriteInfo":
                    // Package numbers are expected as Int16, unlike the Int32 task numbers above.
                    if(typeof(T).FullName == "System.Int16")
                    {
                        short[] shortArray = data as short[];
                        this.DoPackage(itemName, shortArray[0]);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 异常任务下架
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="downFinishNo"></param>
        private void DoAbnormalDownBill(string itemName, int downFinishNo)
        {
            //反馈已接收异常任务号数据项
            PlcItemParam receivedItem = this.OpcItems.Find(x => x.ItemName.Equals("AbnormalReceivedTaskNo"));
            // Each step returns at the first missing item, so the feedback items after it stay
            // unchanged.
            if (receivedItem == null) return;

            receivedItem.Data[0] = downFinishNo;

            //反馈每条输送线完成任务号
            PlcItemParam finishItem = this.OpcItems.Find(x => x.ItemName.Equals("OnePerOrder"));
            if (finishItem == null) return;

            // The abnormal path writes slot 0 of OnePerOrder, and the special path below writes
            // slot 1.
            finishItem.Data[0] = downFinishNo;
        }

        /// <summary>
        /// 特殊异常任务下架
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="downFinishNo"></param>
        private void DoSpAbnormalDownBill(string itemName, int downFinishNo)
        {
            //反馈已接收异常任务号数据项
            PlcItemParam receivedItem = this.OpcItems.Find(x => x.ItemName.Equals("SpAbnormalReceivedTaskNo"));
            if (receivedItem == null) return;

            receivedItem.Data[0] = downFinishNo;

            //反馈已完成异常任务号数据项
            PlcItemParam tagbeltFinishItem = this.OpcItems.Find(x => x.ItemName.Equals("PickTagBeltFinishNo"));
            if (tagbeltFinishItem == null) return;

            tagbeltFinishItem.Data[0] = downFinishNo;

            //反馈每条输送线完成任务号
            PlcItemParam finishItem = this.OpcItems.Find(x => x.ItemName.Equals("OnePerOrder"));
            if (finishItem == null) return;

            // This writes index 1, so OnePerOrder needs a Length of at least 2.
            finishItem.Data[1] = downFinishNo;
        }

        /// <summary>
        /// 集包入格下架
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="packageNo"></param>
        private void DoPackage(string itemName, short packageNo)
        {
            //反馈已接收集包号数据项
            PlcItemParam receivedItem = this.OpcItems.Find(x => x.ItemName.Equals("PackageReceivedPackageNo"));
            if (receivedItem == null) return;

            // The short is widened to int when stored, so a package number of 12 is read back as
            // 12.
            receivedItem.Data[0] = packageNo;
        }
    }
}
