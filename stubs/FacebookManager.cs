// Stand-in for the game's Facebook sign-in (not Facebook): nobody signs in here, so userID stays null.
public class FacebookManager {

	public static string userID;
}
