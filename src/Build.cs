namespace Politics {
/// <summary>
/// Whether a build is a demo or a full release.
/// </summary>
public enum _Distribution {
	Demo,
	Full
}

public enum _Platform {
	Windows,
	Android,
	iOS,
	Linux,
	MacOS
}

public enum _Store {
	Generic,
	PlayStore,
	Amazon,
	AppStore,
	Simulator,
	Steam
}

public enum _Status {
	Release,
	Beta,
	Alpha,
	Test
}

/// <summary>
/// The build asset: its number and how it is released.
/// </summary>
public class Build : UnityEngine.ScriptableObject {
	public int Version;
	public _Store Store;
	public _Status Status;
	public _Distribution Distribution;
	public _Platform Platform;
}
}
