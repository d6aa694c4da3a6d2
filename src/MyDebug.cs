/*
 * Static wrappers send messages to the global Log class at info, warning and error level; the
 * string-only variants carry the EventMethod attribute.
 */
using Valtanix.Events;
using Valtanix.UI;

public static class MyDebug
{
	public static void Log (object data)
	{
			// Inside MyDebug the bare name Log would resolve to this method, so global:: is needed
			// to reach the Log class.
			global::Log.Info(data);
	}

	public static void LogWarning(object data)
	{
		global::Log.Warning(data);
	}

	public static void LogError(object data)
	{
		global::Log.Error(data);
	}

    static readonly string[] UICategory = new[] { "Valtanix", "UI" };

    [EventMethod]
    public static void UILog(string message)
    {
        global::Log.Info(message);    
    }

    [EventMethod]
    public static void UILogWarning(string message)
    {
        global::Log.Warning(message);
    }

    [EventMethod]
    public static void UILogError(string message)
    {
        global::Log.Error(message);
    }
}
