/// <summary>
/// Has only a constructor taking a RemoteConfig and holds no state.
/// </summary>
public class StorePacks
{
	public StorePacks (RemoteConfig remoteConfig)
	{
	}
}
