/*
 * Wraps the file settings; ISysParamService.GetSysParam returns it.
 */
namespace Com.Sorting.IService
{
    public class SystemParamVM
    {
        public FileParamVM FileParam { get; set; }
    }
}
