namespace Com.Sorting.IService
{
    /// <summary>
    /// Reads and writes the settings models. Only the OPC UA and speech settings have update
    /// methods; file and system settings are read-only through this interface. GetSortBatchId gives
    /// the batch id used for sorting.
    /// </summary>
    public interface ISysParamService
    {
        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <returns></returns>
        SystemParamVM GetSysParam();
        /// <summary>
        /// 获取文件参数
        /// </summary>
        /// <returns></returns>
        FileParamVM GetFileParam();
        /// <summary>
        /// 获取OPCUA参数配置
        /// </summary>
        /// <returns></returns>
        OpcUaInfoVM GetOpcUaParam();
        /// <summary>
        /// 获取语音参数配置
        /// </summary>
        /// <returns></returns>
        SpeechParamVM GetSpeechParam();
        /// <summary>
        /// 获取开始分拣批次ID
        /// </summary>
        /// <returns></returns>
        string GetSortBatchId();

        /// <summary>
        /// 更新OPCUA参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool UpdateOpcUaParam(OpcUaInfoVM param);
        /// <summary>
        /// 更新语音参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool UpdateSpeechParam(SpeechParamVM param);
    }
}
