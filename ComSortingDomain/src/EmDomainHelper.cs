/*
 * Turns a stored integer tag state into EmTagState by comparing it with 0, 1, 2 and 3 in turn. Any
 * other value falls back to Init rather than throwing, so a bad stored code is never rejected
 * here.
 */
namespace Com.Sorting.Domain
{
    /// <summary>
    /// 领域帮助类
    /// </summary>
    public class EmDomainHelper
    {
        /// <summary>
        /// 通过整数得到Tag状态枚举值
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static EmTagState GetEmTagStateByInt(int state)
        {
            if(state == 0)
            {
                return EmTagState.Init;
            }
            else if(state == 1)
            {
                return EmTagState.Scaned;
            }
            else if(state == 2)
            {
                return EmTagState.Sorted;
            }
            else if(state == 3)
            {
                return EmTagState.Print;
            }
            else
            {
                // Unknown codes such as 7 or -1 land here and read as Init.
                return EmTagState.Init;
            }
        }

    }
}
