/*
 * Moves the current batch's sorting position for a restart, either to a customer's first order or
 * to the end of a given order. Repository lookups find the serial and package numbers, and a null
 * lookup result produces a failed ServiceResult with a message. Exceptions are turned into a
 * failed result instead of being thrown.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.IService;
using System;

namespace Com.Sorting.Service
{
    public class ResumeSortService: IResumeSortService
    {
        public ServiceResult ResumeSort(string custCode)
        {
            ServiceResult sr = new ServiceResult();
            try
            {
                var dal = AutofacHelper.Create<IResumeSortRepo>();
                int serialNo = 0;
                int packageNo = 0;
                // The customer's smallest serial number and smallest package number together form
                // the restart point.
                var serialNoObj = dal.GetMinSerialNoByCust(custCode);
                if (serialNoObj == null)
                {
                    sr.IsSuccess = false;
                    sr.Msg = "输入的客户代码有误，当前批次未找到该客户信息。";
                    return sr;
                }
                serialNo = Convert.ToInt32(serialNoObj);
                var packageNoObj = dal.GetMinPackageNoByCust(custCode);
                if (packageNoObj == null)
                {
                    sr.IsSuccess = false;
                    sr.Msg = "输入的客户代码有误，当前批次未找到该客户信息。";
                    return sr;
                }
                packageNo = Convert.ToInt32(packageNoObj);
                // On success Msg stays unset, and IsSuccess reflects only the repository update.
                sr.IsSuccess = dal.UpdateResumeOrder(serialNo, packageNo);
            }
            catch (Exception ex)
            {
                sr.IsSuccess = false;
                sr.Msg = string.Format("断点恢复分拣异常,原因：{0} ",ex.Message);
            }
            return sr;
        }

        public ServiceResult ResumeFinishSort(string serialNo)
        {
            ServiceResult sr = new ServiceResult();
            try
            {
                var dal = AutofacHelper.Create<IResumeSortRepo>();
                // Non-numeric input makes Convert.ToInt32 throw, which the catch reports as a
                // failed result.
                int orderSerialNo = Convert.ToInt32(serialNo);
                int packageNo = 0;
                // The package lookup gets the original string, while the update gets the converted
                // number and the order's largest package number.
                var packageNoObj = dal.GetMaxPackageNo(serialNo);
                if (packageNoObj == null)
                {
                    sr.IsSuccess = false;
                    sr.Msg = "输入的订单流水号有误，当前批次未找到订单流水号对应的包装信息。";
                    return sr;
                }
                packageNo = Convert.ToInt32(packageNoObj);
                sr.IsSuccess = dal.UpdateResumeFinishOrder(orderSerialNo, packageNo);
            }
            catch (Exception ex)
            {
                sr.IsSuccess = false;
                sr.Msg = string.Format("断点完成分拣异常,原因：{0} ", ex.Message);
            }
            return sr;
        }
    }  
}
