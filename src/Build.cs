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
}
