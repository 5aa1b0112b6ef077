// Stand-in for the UniRate app-rating plugin: says on standard output what it would open.
// Written from the game's calls; only what the game uses.
public class UniRate
{
	static readonly UniRate instance = new UniRate();

	public static UniRate Instance
	{
		get { return instance; }
	}

	public void OpenRatePage()
	{
		UnityEngine.Debug.Log("rate: open rate page");
	}

	public void PromptIfNetworkAvailable()
	{
		UnityEngine.Debug.Log("rate: prompt to rate the app");
	}
}
