/*
 * Repository contract for sorting orders, keyed by their serial number on the goods string. Order
 * state travels as a raw int, not as EmOrderMasState.
 */
using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    public interface IOrderRepo
    {
        /// <summary>
        /// 根据序号获取货串上的单据信息
        /// </summary>
        /// <param name="serialNo"></param>
        /// <returns></returns>
        List<orderMas> GetListBySerialNo(int serialNo);
        
        /// <summary>
        /// Takes a serial number and a list of sub-line codes, and returns an int serial number.
        /// </summary>
        int GetCurSerialNo(int serialNo,List<int> subLineList);

        List<orderDet> GetDetailListById(string id);
        /// <summary>
        /// 根据状态获取单据列表
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        List<orderMas> GetListByState(int serialNo,int state);
        /// <summary>
        /// A caller can pass an enum cast, for example (int)EmOrderMasState.WritePlc, which is 1.
        /// </summary>
        bool UpdateOrder(string id,int state);

        bool UpdateOrderPrint(string id);

    }
}
