/*
 * Declares pick-tag light operations addressed by controller id and address. They cover check and
 * sort sends (optionally with a product name and quantity), clearing, asking whether a tag is lit,
 * and submitting a finished pick.
 */
namespace Com.Sorting.Device
{
    public interface IPickTagTool
    {
        void CheckSend(bool isHaveStock = false);
        void SortSend(int controlid, int addr,string productname);
        void SortSend(int controlid, int addr, string productname,int qty);
        void SortSend();
        void Clear();
        bool IsLight(int controlid,int addr);
        /// <summary>
        /// 亮灯拣选完成后，提交存储
        /// </summary>
        /// <param name="controlid"></param>
        /// <param name="addr"></param>
        void SubmitLight(int controlid, int addr);
    }
}
