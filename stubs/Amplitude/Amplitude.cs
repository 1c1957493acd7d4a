// Stand-in for the Amplitude analytics SDK's global Amplitude class: records the user and the logged events, and never sends anything.
using System.Collections.Generic;

public class Amplitude
{
    private static Amplitude instance;

    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Amplitude();
            }
            return instance;
        }
    }

    /// <summary>The API key given to init (null before init).</summary>
    public string ApiKey { get; private set; }

    public string UserId { get; private set; }

    /// <summary>The user properties set so far (later calls add to and overwrite earlier ones).</summary>
    public Dictionary<string, object> UserProperties { get; } = new Dictionary<string, object>();

    /// <summary>The events logged, oldest first, each with a copy of its properties.</summary>
    public List<(string name, Dictionary<string, object> properties)> LoggedEvents { get; } = new List<(string name, Dictionary<string, object> properties)>();

    public void init(string apiKey)
    {
        ApiKey = apiKey;
    }

    public void setUserId(string userId)
    {
        UserId = userId;
    }

    public void setUserProperties(IDictionary<string, object> properties)
    {
        if (properties == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> property in properties)
        {
            UserProperties[property.Key] = property.Value;
        }
    }

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        Dictionary<string, object> copy = properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(properties);
        LoggedEvents.Add((evt, copy));
        if (logging)
        {
            UnityEngine.Debug.Log("Amplitude event (not sent): " + evt);
        }
    }
}
