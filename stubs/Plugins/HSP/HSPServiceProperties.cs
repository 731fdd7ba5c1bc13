// Stand-in for the LINE platform SDK: service properties (the game-server address, from HSPStandIn.GameServerUrl).
public class HSPServiceProperties
{
    public enum HSPServerName { HSP_SERVERNAME_GAMESVR }

    public interface HSPLoadServicePropertiesCB { void OnServicePropertiesLoad(HSPResult result); }

    internal bool loaded;

    // Null until the properties are loaded (at sign-in or by LoadServiceProperties).
    public string GetServerAddress(HSPServerName name)
    {
        return loaded ? HSPStandIn.GameServerUrl : null;
    }

    public void LoadServiceProperties(HSPLoadServicePropertiesCB callback)
    {
        HSPStandIn.Reply(() =>
        {
            loaded = true;
            callback.OnServicePropertiesLoad(new HSPResult(HSPStandIn.OK));
        });
    }
}
