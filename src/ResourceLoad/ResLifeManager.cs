/*
 * A static, changeable life count, starting at 2 like UIHandler.LIFE_TIMES.
 */
namespace ResourceLoad
{
    public class ResLifeManager
    {
        public static int LIFE_TIMES = 2;
    }
}
