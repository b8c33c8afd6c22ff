/*
 * One flag for whether a fight is running, shared through Single.
 */
namespace GameCore
{
	public class FightState
	{
		public bool InFight;
	}
}
