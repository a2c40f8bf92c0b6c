// A stand-in for the game portal's sign-in API: no one is signed in here.
public static class Kongregate
{
	public static string username => "";
}
