namespace Com.Sorting.Domain
{
    /// <summary>
    /// 系统配置文件接口
    /// </summary>
    public interface ISysParamRepo
    {
        /// <summary>
        /// 读取系统参数
        /// </summary>
        /// <returns></returns>
        SystemParam GetSysParam();
        /// <summary>
        /// 读取XML参数
        /// </summary>
        /// <returns></returns>
        FileParam GetFileParam();
        /// <summary>
        /// 读取OpcUa参数
        /// </summary>
        /// <returns></returns>
        OpcUaInfo GetOpcUaParam();
        /// <summary>
        /// 读取语音播报参数
        /// </summary>
        /// <returns></returns>
        SpeechParam GetSpeechParam();
        /// <summary>
        /// 更新OpcUa参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool UpdateOpcUaParam(OpcUaInfo param);
        /// <summary>
        /// 更新语音播报参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool UpdateSpeechParam(SpeechParam param);

    }
}
