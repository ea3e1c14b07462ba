namespace Com.Sorting.Domain
{
	public interface IResumeSortRepo
	{
		/// <summary>
		/// 根据客户获取没有完成的订单
		/// </summary>
		/// <param name="custCode"></param>
		/// <returns></returns>
		object GetMinSerialNoByCust(string custCode);
		/// <summary>
		/// Returns object, like the serial number lookup above; convert it before comparing as an
		/// int.
		/// </summary>
		object GetMinPackageNoByCust(string custCode);

		/// <summary>
		/// serialNo is an int here, but GetMaxPackageNo takes it as a string.
		/// </summary>
		bool UpdateResumeOrder(int serialNo,int packageNo);
		/// <summary>
		/// 当前订单打包的最大码单
		/// 即当前订单已经打了几个码单
		/// </summary>
		/// <param name="serialNo"></param>
		/// <returns></returns>
		object GetMaxPackageNo(string serialNo);
		/// <summary>
		/// 完成的单据更新
		/// </summary>
		/// <param name="serialNo"></param>
		/// <param name="packageNo"></param>
		/// <returns></returns>
		bool UpdateResumeFinishOrder(int serialNo, int packageNo);
	}
}
