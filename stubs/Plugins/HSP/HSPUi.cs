// Stand-in for the LINE platform SDK: the SDK's own screens (HSPUiFactory, HSPUiUri, HSPUiLauncher); launching one prints a line.
using System;
using System.Collections.Generic;

public class HSPUiFactory
{
    public static HSPUiUri GetUiUri(string name)
    {
        return new HSPUiUri(name);
    }
}

public class HSPUiUri
{
    public readonly string name;
    public readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

    public HSPUiUri(string uiName)
    {
        name = uiName;
    }

    public void SetParameter(string key, string value)
    {
        parameters[key] = value;
    }
}

public class HSPUiLauncher
{
    static readonly HSPUiLauncher instance = new HSPUiLauncher();

    public static HSPUiLauncher GetInstance()
    {
        return instance;
    }

    // e.g. "LINE webview http://..."
    public void Launch(HSPUiUri uri)
    {
        Console.WriteLine("LINE " + uri.name + " " + string.Join(" ", uri.parameters.Values));
    }
}
