// Stand-in for Google Play Games (a sign-in service): activating it changes nothing; Social stays signed out.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Activate() { return new PlayGamesPlatform(); }
	}
}
