/*
 * Holds voice announcement settings, each marked with XmlFiledAttribute;
 * ISysParamService.GetSpeechParam returns one and UpdateSpeechParam takes one to update.
 */
using Com.Common;

namespace Com.Sorting.IService
{
    public class SpeechParamVM
    {
        /// <summary>
        /// ID has no description and, like the switch, language and mode, is kept as a string,
        /// while rate, volume and play count are ints.
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string ID { get; set; }
        /// <summary>
        /// 语音播报开关
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string VoiceSwitch { get; set; }
        /// <summary>
        /// 语音播报谏度
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public int VoiceRate { get; set; }
        /// <summary>
        /// 语音音量
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public int VoiceVolume { get; set; }
        /// <summary>
        /// 语音语言选择
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string VoiceLanguage { get; set; }
        /// <summary>
        /// 语音播报方式 style-1：总是播放，style-2:提醒
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public string VoiceMould { get; set; }
        /// <summary>
        /// 播放次数
        /// </summary>
        [Com.Common.XmlFiledAttribute]
        public int VoiceSpeckCount { get; set; }

    }
}
