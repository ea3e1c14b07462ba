/*
 * Root settings object that joins the file and speech settings, each marked XmlObjFiled as a
 * nested XML object.
 */
using Com.Common;

namespace Com.Sorting.Domain
{
    public class SystemParam
    {
        /// <summary>
        /// XML参数文件
        /// </summary>
        [XmlObjFiled]
        public FileParam FileParam { set; get; }
        /// <summary>
        /// 语音播报参数
        /// </summary>
        [XmlObjFiled]
        public SpeechParam SpeechParam { set; get; }
    }
}
