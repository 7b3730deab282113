/*
 * Counts a response status as success when its integer value exceeds zero.
 */
namespace GooglePlayGames.BasicApi
{
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status){
            return (int) status > 0;
        }
    }
}
