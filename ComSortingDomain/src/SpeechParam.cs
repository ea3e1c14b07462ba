using Com.Common;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 语音播报参数
    /// </summary>
    public class SpeechParam
    {
        /// <summary>
        /// VoiceSwitch and VoiceMould are strings, while rate, volume and count are ints. The modes
        /// 1 and 2 of VoiceMould arrive as text, so compare them as strings or parse them first.
        /// </summary>
        [XmlFiledAttribute]
        public string ID { set; get; }
        /// <summary>
        /// 播报开关
        /// </summary>
        [XmlFiledAttribute]
        public string VoiceSwitch { set; get; }
        /// <summary>
        /// 播报语速
        /// </summary>
        [XmlFiledAttribute]
        public int VoiceRate { set; get; }
        /// <summary>
        /// 播报音量
        /// </summary>
        [XmlFiledAttribute]
        public int VoiceVolume { set; get; }
        /// <summary>
        /// 播报语言
        /// </summary>
        [XmlFiledAttribute]
        public string VoiceLanguage { set; get; }
        /// <summary>
        /// 播报模式(1、只播报数量；2、数量+批号)
        /// </summary>
        [XmlFiledAttribute]
        public string VoiceMould { set; get; }
        /// <summary>
        /// 播报遍数，循环播报次数
        /// </summary>
        [XmlFiledAttribute]
        public int VoiceSpeckCount { set; get; }
    }
}
