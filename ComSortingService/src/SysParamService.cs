/*
 * Reads system, OPC UA and speech parameters from the repository into view models, and saves the
 * edited view models back as entities. Conversion between entity and view model goes through
 * CommonHelper.ConvertSingleObject.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.IService;

namespace Com.Sorting.Service
{
    public class SysParamService : ISysParamService
    {
        public SystemParamVM GetSysParam()
        {
            var dal = AutofacHelper.Create<ISysParamRepo>();
            SystemParamVM sysVM = new SystemParamVM();
            var sysParam = dal.GetSysParam();
            // Only FileParam is copied into the view model; all other SystemParamVM members stay
            // at their defaults.
            sysVM.FileParam = CommonHelper.ConvertSingleObject<FileParamVM>(sysParam.FileParam);
            return sysVM;
        }

        public string GetSortBatchId()
        {
            // Returns the static batch id set during startup from the current batch.
            return IdHelper.BatchId;
        }

        public FileParamVM GetFileParam()
        {
            // Each call reads the full parameter set from the repository again.
            return GetSysParam().FileParam;
        }
        
        public OpcUaInfoVM GetOpcUaParam()
        {
            var info = AutofacHelper.Create<ISysParamRepo>().GetOpcUaParam();
            return CommonHelper.ConvertSingleObject<OpcUaInfoVM>(info);
        }

        public bool UpdateOpcUaParam(OpcUaInfoVM param)
        {
            var dal = AutofacHelper.Create<ISysParamRepo>();
            // The view model is converted to the stored entity type before it is saved.
            var opcUaInfo = CommonHelper.ConvertSingleObject<OpcUaInfo>(param);

            return dal.UpdateOpcUaParam(opcUaInfo);

        }

        public SpeechParamVM GetSpeechParam()
        {
            var info = AutofacHelper.Create<ISysParamRepo>().GetSpeechParam();
            return CommonHelper.ConvertSingleObject<SpeechParamVM>(info);
        }

        public bool UpdateSpeechParam(SpeechParamVM param)
        {
            var dal = AutofacHelper.Create<ISysParamRepo>();
            var speechParam = CommonHelper.ConvertSingleObject<SpeechParam>(param);

            return dal.UpdateSpeechParam(speechParam);

        }
    }
}
