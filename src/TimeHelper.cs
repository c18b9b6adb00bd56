/*
 * LogicScheduler multiplies seconds by GameIndex, so 60 makes one second sixty frames.
 */
namespace CProj
{
    public class TimeHelper
    {
        //帧率，秒数按它换成帧数
        public static int GameIndex = 60;
    }
}
