/*
 * Reads and writes system settings kept in XML files, not in the database. GetSysParam loads the
 * file named by the sysparamconfig app setting into a static field shared by all instances. The
 * getters fill that field on first use, and UpdateSpeechParam reloads it after writing. OPC UA
 * settings live in a second file whose path comes from FileParam.
 */
using Com.Common;
using Com.Sorting.Domain;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class SysParamRepo : ISysParamRepo
    {
        private static Com.Sorting.Domain.SystemParam sysParam ;
        #region SysParam

        public SystemParam GetSysParam()
        {
            string path = AppConfigHelper.GetValueByKey("sysparamconfig");
            // Takes the first SystemParam in the file and replaces the cached instance on every
            // call.
            return sysParam = XmlHelper.GetXmlInfos<SystemParam>(path).First();
        }

       #endregion

        #region SpeechParam

        public bool UpdateSpeechParam(SpeechParam param)
        {
            var filePath = AppConfigHelper.GetValueByKey("sysparamconfig");
            XmlHelper.UpdateXml<SpeechParam>(filePath, "SpeechParam", param, param.ID,
                new[] { "VoiceSwitch", "VoiceRate", "VoiceVolume", "VoiceLanguage", "VoiceMould", "VoiceSpeckCount" });
            // Reloads the cache so that GetSpeechParam returns the values just written.
            GetSysParam();
            return true;
        }


        #endregion


        #region FileParam

        public FileParam GetFileParam()
        {
            if (sysParam == null)
                GetSysParam();
            return sysParam.FileParam;
        }
        #endregion

        #region SpeechParam
        public SpeechParam GetSpeechParam()
        {
            if (sysParam == null)
                GetSysParam();
            return sysParam.SpeechParam;
        }

        #endregion
        #region OpcUaParam

        public OpcUaInfo GetOpcUaParam()
        {
            return XmlHelper.GetXmlInfos<OpcUaInfo>(GetFileParam().OpcUaConfig).First();
        }
        /// <summary>
        /// Leaves the static cache alone; GetOpcUaParam reads the file on every call, so it still
        /// sees the change.
        /// </summary>
        public bool UpdateOpcUaParam(OpcUaInfo param)
        {
            XmlHelper.UpdateXml<OpcUaInfo>(GetFileParam().OpcUaConfig, "OpcUaInfo", param, param.ID,
                new[] { "PlcIndex", "OpcUaUri", "Name", "Password" });

            return true;
        }

        #endregion
    }
}
