/// <summary>
/// Shared enumerations and delegate types: connection states and authentication modes,
/// parameterless and generic callback signatures, and cloud regions in two forms. A region is
/// either a single code or a bit flag, and the flags can be combined so that one value holds
/// several regions.
/// </summary>
public enum AuthModeOption
{
	Auth,
	AuthOnce,
	AuthOnceWss
}

public enum ConnectionState
{
	Disconnected = 0,
	Connecting = 1,
	Connected = 2,
	Disconnecting = 3,
	InitializingApplication = 4,
}

public delegate void AdAction();
public delegate void AdActionInt(int value);
public delegate void AdActionString(string value);
public delegate void AdActionTripleString(string value1, string value2, string value3);
public delegate void AdActionDoubleString(string value1, string value2);
public delegate void AdActionStrings(string[] value);
public delegate void AdAction<T>(T t);
public delegate void AdAction<T, K>(T t, K k);

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Codes are set explicitly and are not in declaration order: none is 4 although it is listed last.
/// </summary>
public enum CloudRegionCode
{
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	au = 5,
	usw = 6,
	sa = 7,
	cae = 8,
	kr = 9,
	/// <summary>
	/// The @ prefix lets the keyword in serve as a member name.
	/// </summary>
	@in = 10,
	none = 4,
}

/// <summary>
/// Each region has its own bit, so values combine into a set; the bit is not 1 shifted by the
/// region code, since au is code 5 but flag 16.
/// </summary>
[System.FlagsAttribute]
public enum CloudRegionFlag
{
	eu = 1,
	us = 2,
	asia = 4,
	jp = 8,
	au = 16,
	usw = 32,
	sa = 64,
	cae = 128,
	kr = 256,
	@in = 512,
}
